/*
 * Builds the recipient string for a mail from up to three stored addresses of a patient: the
 * patient's, the prescriber's and the sender's. On Loaded it fetches those addresses for
 * CurrentPatient and collapses the toggle for any address that is empty. Each toggle button flips
 * its own flag and brush, then calls SetMailContent, which rebuilds txtMails from the three flags.
 * MailAddresses reads that text back, so it holds addresses only after Loaded has run and a toggle
 * has been switched on.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using P7DataCenter;
using P7DataCenter.CustomClasses;
using P7DataCenter.Helpers;

namespace AlleVo.SecondaryControls.Mail
{
    /// <summary>
    /// Interaction logic for MailAddressBar.xaml
    /// </summary>
    public partial class MailAddressBar : UserControl
    {
        #region Private Properties
        
        /// <summary>
        /// Selection flags for the three address toggles. All start off, so txtMails stays empty
        /// until a toggle is clicked; SetMailContent is the only reader.
        /// </summary>
        private bool patientOn = false;
        private bool prescriberOn = false;
        private bool sentByOn = false;
        /// <summary>
        /// Caption code, looked up in the "display" family when the control loads to set the bar's
        /// label.
        /// </summary>
        private string captionCode;
        #endregion //Private Properties

        #region Public Properties

        /// <summary>
        /// Mail Bar en cours
        /// </summary>
        public MailBarVM CurrentMailBar { get; set; } = new MailBarVM();

        /// <summary>
        /// Patient en cours
        /// </summary>
        public VPatient CurrentPatient { get; set; }

        /// <summary>
        /// Adresses mails
        /// </summary>
        public string MailAddresses
        {
            get { return txtMails.Text; }
        } 

        #endregion //Public Properties

        #region Constructor

        /// <summary>
        /// Constructeur
        /// </summary>
        public MailAddressBar(VPatient _patient, string _captionCode)
        {
            InitializeComponent();
            CurrentPatient = _patient;
            captionCode = _captionCode;
        } 

        #endregion //Constructor

        #region Control Events

        /// <summary>
        /// Charge le controle
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "MailAddressBar");

            tbCaptionMail.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "display", captionCode);

            // Without a patient CurrentMailBar stays empty, so the address buttons add no address.
            if (CurrentPatient != null)
            {
                // Replaces the default MailBarVM. The addresses are fetched here rather than in
                // the constructor, so they exist only once the control has loaded.
                CurrentMailBar = PodosatDataProvider.GetMailBarOfPatient(CurrentPatient.Pati_ID);

                // Hiding the toggle for an empty address keeps it from being switched on.
                // Otherwise, with patient address "a" on and an empty prescriber address also on,
                // SetMailContent would produce "a;" with a trailing separator.
                if (String.IsNullOrEmpty(CurrentMailBar.PatientMail))
                    brdPatient.Visibility = Visibility.Collapsed;
                if (String.IsNullOrEmpty(CurrentMailBar.PrescriberMail))
                    brdPrescriptor.Visibility = Visibility.Collapsed;
                if (String.IsNullOrEmpty(CurrentMailBar.SentByMail))
                    brdSentBy.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Adresse du médecin prescripteur
        /// </summary>
        private void btnPrescriptorMail_Click(object sender, RoutedEventArgs e)
        {
            // Each click inverts the flag and paints the border and caption with the active or
            // inactive brush, so the colour always matches the flag.
            if (!prescriberOn)
            {
                prescriberOn = true;
                brdPrescriptor.BorderBrush = Tools.BorderActiveBrush;
                tbPrescriptorMail.Foreground = Tools.BorderActiveBrush;
            }
            else
            {
                prescriberOn = false;
                brdPrescriptor.BorderBrush = Tools.BorderInactiveBrush;
                tbPrescriptorMail.Foreground = Tools.BorderInactiveBrush;
            }

            SetMailContent();
        }
        
        /// <summary>
        /// Adresse mail de la personne émettrice (le user ?)
        /// </summary>
        private void btnSentByMail_Click(object sender, RoutedEventArgs e)
        {
            if (!sentByOn)
            {
                sentByOn = true;
                brdSentBy.BorderBrush = Tools.BorderActiveBrush;
                tbSentByMail.Foreground = Tools.BorderActiveBrush;
            }
            else
            {
                sentByOn = false;
                brdSentBy.BorderBrush = Tools.BorderInactiveBrush;
                tbSentByMail.Foreground = Tools.BorderInactiveBrush;
            }
            SetMailContent();

        }

        /// <summary>
        /// Adresse mail du patient
        /// </summary>
        private void btnPatientMail_Click(object sender, RoutedEventArgs e)
        {
            if (!patientOn)
            {
                patientOn = true;
                brdPatient.BorderBrush = Tools.BorderActiveBrush;
                tbPatientMail.Foreground = Tools.BorderActiveBrush;
            }
            else
            {
                patientOn = false;
                brdPatient.BorderBrush = Tools.BorderInactiveBrush;
                tbPatientMail.Foreground = Tools.BorderInactiveBrush;
            }

            SetMailContent();
        }
        #endregion //Control Events

        #region Private Functions

        /// <summary>
        /// Affichage des mails sélectionnés
        /// </summary>
        private void SetMailContent()
        {
            // Rebuilds the whole list from the flags on every call, in the fixed order patient,
            // prescriber, sender, and replaces whatever txtMails held before.
            StringBuilder sb = new StringBuilder();
            
            if(patientOn)
            {
                sb.Append(CurrentMailBar.PatientMail);
            }
            if (prescriberOn)
            {
                // A separator is added only when an address already precedes it, so the list never
                // starts with ';'. For example, with patient off and prescriber "p@x" and sender
                // "s@y" on, the result is "p@x;s@y".
                if (sb.Length > 0)
                    sb.Append(";");
                sb.Append(CurrentMailBar.PrescriberMail);
            }
            if (sentByOn)
            {
                if (sb.Length > 0)
                    sb.Append(";");
                sb.Append(CurrentMailBar.SentByMail);
            }

            txtMails.Text = sb.ToString();
        }

        /// <summary>
        /// Assigne le border active
        /// </summary>
        internal void SetBorder()
        {
            // Highlights the outer border; nothing in this control sets it back to the inactive
            // brush.
            brdBorder.BorderBrush = Tools.BorderActiveBrush;
        }
        #endregion //Private Functions
    }
}
