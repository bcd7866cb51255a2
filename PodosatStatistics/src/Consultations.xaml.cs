/*
 * Shows consultation figures as a horizontal bar chart, filtered by practitioner, appointment type
 * and an optional date range. On load it builds one checkbox per practitioner and per appointment
 * type, skipping the first entry of each list from the provider. Each click handler keeps the
 * matching "all" checkbox in step with its panel and then redraws. FillBars is the one redraw
 * path: it rebuilds the series mapping, gathers the Tag values of the checked boxes, and passes
 * them with the two picker dates to PodosatDataProvider.ReturnConsultations.
 */
using P7DataCenter;
using P7DataCenter.Models;
using AlleVo;
using AlleVo.SecondaryControls.Statistics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace PodosatStatistics
{
    public partial class Consultations : UserControl
    {
        /// <summary>
        /// Filled from the chart palette in UserControl_Loaded and null before that.
        /// </summary>
        List<Brush> SolidBrushes = null;

        #region constructors and loading

        public Consultations()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that LayoutRoot and its children already exist.
            MultiLanguageHelper.InitialiseUserInterface(LayoutRoot, "Consultations");
        }

        /// <summary>
        /// Loads data and initializes delegates.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //chart options
            rcChart.DefaultView.ChartLegend.Visibility = Visibility.Collapsed;
            SolidBrushes = rcChart.DefaultView.ChartArea.PaletteBrushes.ToList();
            
            // The practitioner and motif panels have no checkboxes yet, so on this first draw both
            // filter lists passed to the provider are empty, whatever state the "all" boxes are
            // in.
            FillBars();

            //Practitioners
            var lstPractitioners = PodosatDataProvider.GetPractitioners(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
            // Retrait de la première valeur (Tous/ All)
            lstPractitioners.Remove(lstPractitioners[0]);
            foreach (var prac in lstPractitioners)
            {
                // Uid carries the display text and Tag the value; FillBars reads Tag.ToString() as
                // the filter key, so Tag must stay the provider's value and not the text.
                var chkPrac = new PodosatCheckBox() { Uid = prac.Display, Tag = prac.Value };
                // Every practitioner checkbox shares ChkPrac_Click, which redraws the chart on
                // each click.
                chkPrac.Click += new PodosatCheckBox.ClickEventHandler(ChkPrac_Click);
                spPractitioner.Children.Add(chkPrac);
            }

            //Motifs
            var lstMotifs = PodosatDataProvider.GetAppointmentTypes(Tools.CurrentLanguage);
            // Retrait de la première valeur (Tous/ All)
            lstMotifs.Remove(lstMotifs[0]);
            foreach (var appType in lstMotifs)
            {
                var chkMotif = new PodosatCheckBox() { Uid = appType.Display, Tag = appType.Value };
                chkMotif.Click += new PodosatCheckBox.ClickEventHandler(ChkMotif_Click);
                spMotifs.Children.Add(chkMotif);
            }
        }
        #endregion

        #region delegates

        /// <summary>
        /// Checking any single motif turns "all" off, and unchecking the last one turns it back on.
        /// For example, with motifs A and B checked, unchecking A leaves B checked, so "all" stays
        /// off; unchecking B then finds none checked and sets "all" on. The sender is cast with
        /// "as", so it must be a PodosatCheckBox.
        /// </summary>
        private void ChkMotif_Click(Object sender)
        {
            if ((sender as PodosatCheckBox).Checked)
            {
                chkAllMotifs.Checked = false;
            }
            else
            {
                bool hasCheckedOne = false;
                foreach (PodosatCheckBox child in spMotifs.Children)
                {
                    if (child.Checked)
                    {
                        hasCheckedOne = true;
                        break;
                    }
                }
                if (!hasCheckedOne)
                    chkAllMotifs.Checked = true;
            }
            FillBars();
        }

        /// <summary>
        /// Same rule as ChkMotif_Click, applied to the practitioner panel and chkAllPractitioners.
        /// </summary>
        private void ChkPrac_Click(Object sender)
        {
            if ((sender as PodosatCheckBox).Checked)
            {
                chkAllPractitioners.Checked = false;
            }
            else
            {
                bool hasCheckedOne = false;
                foreach (PodosatCheckBox child in spPractitioner.Children)
                {
                    if (child.Checked)
                    {
                        hasCheckedOne = true;
                        break;
                    }
                }
                if (!hasCheckedOne)
                    chkAllPractitioners.Checked = true;
            }
            FillBars();
        }

        /// <summary>
        /// All motifs checkbox clicked
        /// </summary>
        /// <param name="sender"></param>
        private void chkAllMotifs_Click(Object sender)
        {
            // When "all" reads unchecked, every motif is checked, and FillBars then sends every
            // motif Tag. When it reads checked, every motif is cleared, and FillBars sends an
            // empty list.
            if (!chkAllMotifs.Checked)
            {
                foreach (PodosatCheckBox child in spMotifs.Children)
                {
                    child.Checked = true;
                }
            }
            else
            {
                foreach (PodosatCheckBox child in spMotifs.Children)
                {
                    child.Checked = false;
                }
            }
            FillBars();
        }

        /// <summary>
        /// All practitioners checkbox clicked
        /// </summary>
        /// <param name="sender"></param>
        private void chkAllPractitioners_Click(Object sender)
        {
            // Mirrors chkAllMotifs_Click for the practitioner panel, with the same effect on the
            // list that FillBars builds.
            if (!chkAllPractitioners.Checked)
            {
                foreach (PodosatCheckBox child in spPractitioner.Children)
                {
                    child.Checked = true;
                }
            }
            else
            {
                foreach (PodosatCheckBox child in spPractitioner.Children)
                {
                    child.Checked = false;
                }
            }
            FillBars();
        }

        /// <summary>
        /// Handles ralio button for deactivate dates clicked
        /// </summary>
        /// <param name="sender"></param>
        private void rbDeactivateDates_Click(object sender)
        {
            // The handlers are detached so that clearing both dates does not trigger FillBars from
            // each picker. The chart is then redrawn once, explicitly, before the handlers are
            // reattached.
            dtStart.SelectedDateChanged-=dtStart_SelectedDateChanged;
            dtEnd.SelectedDateChanged-=dtEnd_SelectedDateChanged;
            dtEnd.SelectedDate = null;
            dtStart.SelectedDate = null;
            dtEnd.IsEnabled = false;
            dtStart.IsEnabled = false;
            // Both dates are now null, so the provider receives no date bounds.
            FillBars();
            // Reattaching after the redraw keeps later picks working; if this step were left out,
            // date changes would stop refreshing the chart.
            dtStart.SelectedDateChanged += dtStart_SelectedDateChanged;
            dtEnd.SelectedDateChanged += dtEnd_SelectedDateChanged;
        }

        /// <summary>
        /// Handles radio button for activate dates click
        /// </summary>
        /// <param name="sender"></param>
        private void rbActivateDates_Click(object sender)
        {
            // Enabling the pickers does not redraw by itself; the chart refreshes when a date is
            // picked and SelectedDateChanged fires.
            dtEnd.IsEnabled = true;
            dtStart.IsEnabled = true;
        }

        /// <summary>
        /// Handles date picker changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtStart_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            FillBars();
        }

        /// <summary>
        /// Handles date picker changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtEnd_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            FillBars();
        }
        #endregion

        #region RadChart specific

        /// <summary>
        ///     Fills formats the charts
        /// </summary>
        private void FillBars()
        {
            rcChart.DefaultView.ChartLegend.Visibility = Visibility.Collapsed;
            // Clearing stops mappings from piling up, since FillBars adds a fresh mapping on every
            // call.
            rcChart.SeriesMappings.Clear();

            var pseudoStackedHorizontalBarDefinition = new Telerik.Windows.Controls.Charting.HorizontalBarSeriesDefinition();
            var pseudoStackedHorizontalBarMapping = new Telerik.Windows.Controls.Charting.SeriesMapping();
            // Each ItemMapping binds a ChartObject property to one data point member. Renaming a
            // property in ChartObject breaks the binding silently, with no compile error.
            pseudoStackedHorizontalBarMapping.ItemMappings.Add(new Telerik.Windows.Controls.Charting.ItemMapping("Text", Telerik.Windows.Controls.Charting.DataPointMember.XCategory));
            // Value feeds both YValue and BubbleSize, and Text feeds both XCategory and XValue, so
            // each ChartObject gives one labelled bar.
            pseudoStackedHorizontalBarMapping.ItemMappings.Add(new Telerik.Windows.Controls.Charting.ItemMapping("Value", Telerik.Windows.Controls.Charting.DataPointMember.YValue));
            pseudoStackedHorizontalBarMapping.ItemMappings.Add(new Telerik.Windows.Controls.Charting.ItemMapping("Value", Telerik.Windows.Controls.Charting.DataPointMember.BubbleSize));
            pseudoStackedHorizontalBarMapping.ItemMappings.Add(new Telerik.Windows.Controls.Charting.ItemMapping("Text", Telerik.Windows.Controls.Charting.DataPointMember.XValue));
            pseudoStackedHorizontalBarMapping.ItemMappings.Add(new Telerik.Windows.Controls.Charting.ItemMapping("LabelText", Telerik.Windows.Controls.Charting.DataPointMember.LegendLabel));
            rcChart.SeriesMappings.Add(pseudoStackedHorizontalBarMapping);

            // Turns on item labels and tooltips for the bars of the definition built above.
            pseudoStackedHorizontalBarDefinition.ShowItemLabels = true;
            pseudoStackedHorizontalBarDefinition.ShowItemToolTips = true;
            rcChart.DefaultSeriesDefinition.LegendDisplayMode = Telerik.Windows.Controls.Charting.LegendDisplayMode.SeriesLabel;
            // The freshly built horizontal-bar definition becomes the chart default, so the series
            // drawn from the mapping uses it.
            rcChart.DefaultSeriesDefinition = pseudoStackedHorizontalBarDefinition;
            rcChart.DefaultView.ChartArea.EnableAnimations = true;
            rcChart.DefaultView.ChartArea.AxisY.MajorGridLinesVisibility = Visibility.Collapsed;
            rcChart.DefaultView.ChartArea.SmartLabelsEnabled = true;

            // This list stays empty when "all" is checked; otherwise it holds the Tag of each
            // checked practitioner.
            List<string> practitioners = new List<string>();
            if (!chkAllPractitioners.Checked)
            {
                foreach (PodosatCheckBox chkBox in spPractitioner.Children)
                {
                    if (chkBox.Checked)
                        practitioners.Add(chkBox.Tag.ToString());
                }
            }

            // Built the same way as the practitioner list, from spMotifs and chkAllMotifs.
            List<string> appTypes = new List<string>();
            if (!chkAllMotifs.Checked)
            {
                foreach (PodosatCheckBox chkBox in spMotifs.Children)
                {
                    if (chkBox.Checked)
                        appTypes.Add(chkBox.Tag.ToString());
                }
            }

            // SelectedDate is a nullable DateTime, so a null goes through whenever a picker has no
            // date, for example after rbDeactivateDates_Click.
            List<ChartObject> lstChart = PodosatDataProvider.ReturnConsultations(Tools.CurrentLanguage, dtStart.SelectedDate, dtEnd.SelectedDate, practitioners, appTypes);
            // Assigning ItemsSource binds the new ChartObject list through the mapping built above
            // and replaces the previous data.
            rcChart.ItemsSource = lstChart;
        }
        #endregion
    }
}
