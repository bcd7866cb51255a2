/*
 * Lets the user write a new prescription under one header. LoadHeader fills a wrap panel with one
 * child presenter per line of that header, a click on a child shows the save button, and saving
 * inserts a prescription for the current appointment and practitioner. LoadHeader must run before
 * saving, because the insert reads currentHeader. Back tells the host to leave this view and Saved
 * tells it that a record was stored.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using P7DataCenter;
using PodosatLogManager;

namespace AlleVo.SecondaryControls.Prescription
{
    public partial class PrescriptionPhraser : UserControl
    {
        public delegate void BackEventHandler(object sender);
        public delegate void SavedEventHandler(object sender);

        public event BackEventHandler Back;
        public event SavedEventHandler Saved;
        bool initialised = false;
        private PrescriptionHeader currentHeader; 
        
        public PrescriptionPhraser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resets the view before loading, so a reused control shows no earlier lines, comment or
        /// save button. The color value tints the header and is passed to each child, so it must be
        /// a name or code that ColorConverter accepts. Any failure is logged under "LoadPhraser"
        /// and is not thrown.
        /// </summary>
        public void LoadHeader(string headerID, bool bigFormat, string color)
        {
            try
            {
                btnSave.Visibility = Visibility.Hidden;
                txtComment.Text = "";
                wpItems.Children.Clear();
                List<PrescriptionLine> lines = PodosatDataProvider.GetPrescriptionLines(headerID);
                currentHeader = PodosatDataProvider.GetPrescriptionHeaderByID(headerID);
                // With the back link and header band hidden, the list starts 10 from the top
                // instead of 60.
                if (bigFormat)
                {
                    spBack.Visibility = Visibility.Hidden;
                    spHeader.Visibility = Visibility.Hidden;
                    swChildren.Margin = new Thickness(10, 10, 0, 0);
                }
                else
                {
                    swChildren.Margin = new Thickness(10, 60, 0, 0);
                    tbHeader.Text = currentHeader.Prhe_Display;
                    tbHeader.Foreground = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(color)));
                    tbColor.Foreground = tbHeader.Foreground;
                    spBack.Visibility = Visibility.Visible;
                    spHeader.Visibility = Visibility.Visible;
                }

                foreach (PrescriptionLine line in lines)
                {
                    PrescriptionChildPresenter cp = new PrescriptionChildPresenter(color, line);
                    cp.Click += Cp_Click;
                    wpItems.Children.Add(cp);
                }
                swChildren.ScrollToTop();

            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "LoadPhraser", true);
            }
        }

        /// <summary>
        /// Choosing a line makes saving possible and resets the day count to 0.
        /// </summary>
        private void Cp_Click(object sender)
        {
                btnSave.Visibility = Visibility.Visible;
                nuDays.Value = 0;
            
        }

        private void tbBack_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Back != null) Back(this);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps room for the comment area below the list; a control under 130 high leaves the
            // list no height rather than a negative one, which WPF rejects.
            swChildren.Height = Math.Max(0, ActualHeight - 130);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (Back != null) Back(this);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            txtComment.BorderBrush = Tools.BorderInactiveBrush;
            // An empty comment blocks the save and highlights the box. The inactive brush set just
            // above clears any earlier highlight.
            if (txtComment.Text.Length > 0)
            {
                string lineID = "";
                // The first active child gives the line ID. If no child is active, an empty ID is
                // stored.
                foreach (PrescriptionChildPresenter pcp in wpItems.Children)
                {
                    if (pcp.Active)
                    {
                        lineID = pcp.CurrentChild.Prli_ID;
                        break;
                    }
                }
                P7DataCenter.PodosatDataProvider.InsertPrescription(Tools.CurrentAppointment.Appo_ID, Tools.CurrentPrat.Prac_ID, currentHeader.Prhe_ID,lineID, txtComment.Text,Convert.ToInt32(nuDays.Value));
                // The comment box is cleared only when a Saved handler is attached.
                if (Saved != null)
                {
                    Saved(this);
                    txtComment.Text = "";
                }
            }
            else
            {
                txtComment.BorderBrush = Tools.BorderActiveBrush;
            }
        }
    }
}
