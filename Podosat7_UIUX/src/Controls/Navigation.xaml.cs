/*
 * Hosts the screen shown after sign-in. A horizontal menu swaps the single page shown in
 * grdContainer, and a user popup is opened and closed with two storyboards. A LogOff event tells
 * the host when the practitioner confirms logging off. Each navigation clears grdContainer before
 * adding a new page, so only one page is shown at a time. The home and agenda pages link to each
 * other through their AgendaClicked and HomeClicked events. Session state lives in Tools: the
 * practitioner fills the header, the current patient gates the consultation page, and both are
 * cleared on log off.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using P7DataCenter;
using P7DataCenter.CustomClasses;
using PodosatConsultations;
using PodosatLogManager;
using PodosatHome;
using AlleVo.SecondaryControls.Statistics;
using SelsaTo;
using NorbeTro;
using PodosatStatistics;
using AlleVo;
using PodosatAgenda;
using PodosatSettings;

namespace Podosat7_UIUX.Controls
{
    /// <summary>
    /// Interaction logic for Navigation.xaml
    /// </summary>
    public partial class Navigation : UserControl
    {
        //Expand
        Storyboard sbExpand;
        Storyboard sbCollapse;

        public Navigation()
        {
            InitializeComponent();

            // Both storyboards must exist as resources under these keys, because the constructor
            // subscribes to sbCollapse's Completed event straight away.
            this.sbExpand = TryFindResource("sbExpand") as Storyboard;
            this.sbCollapse = TryFindResource("sbCollapse") as Storyboard;
            this.sbCollapse.Completed += SbCollapse_Completed;            
        }

        /// <summary>
        /// The popup is hidden only once the collapse animation has finished, so the animation
        /// stays visible while it plays.
        /// </summary>
        private void SbCollapse_Completed(object sender, EventArgs e)
        {
            grdPopup.Visibility = Visibility.Collapsed;
        }

        #region Events

        /// <summary>
        /// Dispatches on the menu's ActiveMenu string, and the sender must be a
        /// PodosatHorizontalMenu; an unrecognised value leaves the current page in place.
        /// </summary>
        private void PodosatHorizontalMenu_Click(object sender)
        {
            //Clients
            if ((sender as PodosatHorizontalMenu).ActiveMenu == "patients")
            {
                grdContainer.Children.Clear();
                grdContainer.Children.Add(new PatientsMain(this.phmMenu));
            }
            //Home
            else if ((sender as PodosatHorizontalMenu).ActiveMenu == "home")
            {
                grdContainer.Children.Clear();
                ucHome home = new ucHome();
                // Subscribing lets the home page replace itself with the agenda.
                home.AgendaClicked += Home_AgendaClicked;
                grdContainer.Children.Add(home);
            }
            // Impressions
            else if ((sender as PodosatHorizontalMenu).ActiveMenu == "printing")
            {
                grdContainer.Children.Clear();
                grdContainer.Children.Add(new ImpressionsContainer());
            }
            //consultation
            else if ((sender as PodosatHorizontalMenu).ActiveMenu == "consultation")
            {
                // A consultation needs a selected patient; without one the current page stays and
                // a translated notice is shown instead.
                if (Tools.CurrentPatient != null)
                {
                    grdContainer.Children.Clear();
                    ConsultationTray tray = new ConsultationTray();
                    grdContainer.Children.Add(tray);
                }
                else
                {
                    LogManager.TorravexMessageBox(
                    PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "display", "no-consultation-text")
                    , PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "display", "no-consultation-caption"), false);
                }
            }
            //Statistics
            else if ((sender as PodosatHorizontalMenu).ActiveMenu == "statistics")
            {
                grdContainer.Children.Clear();
                StatisticsMain stats = new StatisticsMain();
                grdContainer.Children.Add(stats);
            }
            //parameters
            else if ((sender as PodosatHorizontalMenu).ActiveMenu == "settings")
            {
                grdContainer.Children.Clear();
                var settings = new Podosat7_UIUX.Controls.Settings();
                grdContainer.Children.Add(settings);
            }
        }

        /// <summary>
        /// Replaces the home page with a new agenda page and wires its HomeClicked back to the home
        /// page, then resets phmMenu as btnEditProfil_Click does when it also shows a page without
        /// a menu click.
        /// </summary>
        private void Home_AgendaClicked(object sender)
        {
            grdContainer.Children.Clear();
            ucAgenda agenda = new ucAgenda();
            agenda.HomeClicked += Agenda_HomeClicked;
            grdContainer.Children.Add(agenda);
            //renvoie le menu
            phmMenu.ResetMenu();
        }

        /// <summary>
        /// Builds a new home page rather than reusing one, and wires AgendaClicked again so the
        /// home/agenda round trip can repeat any number of times.
        /// </summary>
        private void Agenda_HomeClicked(object sender)
        {
            grdContainer.Children.Clear();
            ucHome home = new ucHome();
            home.AgendaClicked += Home_AgendaClicked;
            grdContainer.Children.Add(home);
        }

        /// <summary>
        /// Translates the layout under the key Navigation, shows home as the first page and fills
        /// the practitioner header; Tools.CurrentPrat must already be set, which MainWindow does in
        /// the same handler that adds this control.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "Navigation");

            //Home
            grdContainer.Children.Clear();
            ucHome home = new ucHome();
            home.AgendaClicked += Home_AgendaClicked;
            grdContainer.Children.Add(home);
            
            //Practitioner 
            this.tbCurrentUser.Text = Tools.CurrentPrat.Prac_FullName;
            this.tbCurrentUser1.Text = Tools.CurrentPrat.Prac_FullName;

            this.tbProfession.Text = Tools.CurrentPrat.Prac_Title;
            
        }

        #endregion Events

        #region Event raising

        public delegate void LogOffEventHandler(object sender);

        /// <summary>
        /// Raised only after the user confirms and the session in Tools has been cleared;
        /// MainWindow handles it by putting the login grid back.
        /// </summary>
        public event LogOffEventHandler LogOff;

        #endregion Event raising

        #region Click

        /// <summary>
        /// When collapsing, the popup stays visible until sbCollapse completes; when expanding, it
        /// is made visible first so the expand animation can be seen.
        /// </summary>
        private void btnUserOptions_Click(object sender, RoutedEventArgs e)
        {
            if (grdPopup.Visibility == Visibility.Visible)
            {
                this.sbCollapse.Begin();
            }
            else
            {
                grdPopup.Visibility = Visibility.Visible;
                this.sbExpand.Begin();
            }
            
        }

        private void btnLogOff_Click(object sender, RoutedEventArgs e)
        {
            // The popup closes before the confirmation dialog, whatever the answer turns out to
            // be.
            this.sbCollapse.Begin();
            //message de confirmation
            string title = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "display", "make-your-choice");
            string text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "display", "want-to-logoff");
            //Oui non
            if (LogManager.TorravexMessageBox(text, title, true) == MessageBoxResult.Yes)
            {
                // Patient and practitioner are cleared before LogOff is raised, so handlers
                // already see an empty session.
                Tools.CurrentPatient = null;
                Tools.CurrentPrat = null;
                if (LogOff != null)
                    LogOff(this);
            }
        }

        /// <summary>
        /// Opens the settings page from the user popup, closing the popup and resetting the menu.
        /// </summary>
        private void btnEditProfil_Click(object sender, RoutedEventArgs e)
        {
            this.sbCollapse.Begin();
            grdContainer.Children.Clear();
            grdContainer.Children.Add(new Podosat7_UIUX.Controls.Settings());
            phmMenu.ResetMenu();
        }

        #endregion Click
    }
}
