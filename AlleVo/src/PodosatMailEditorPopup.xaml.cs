/*
 * Window that composes a mail for one patient: the constructor stores the patient ID and
 * attachment path, and on Loaded the patient is fetched in the current language and a MailSender
 * for it is added to Layoutroot.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using P7DataCenter;
using P7DataCenter.CustomClasses;
using AlleVo.SecondaryControls.Mail;

namespace AlleVo
{
    public partial class PodosatMailEditorPopup : Window
    {
        public string AttachmentPath { get; set; }

        public string PatientID { get; set; }

        public PodosatMailEditorPopup(string patientID, string _attachmentPath)
        {
            InitializeComponent();
            PatientID = patientID;
            AttachmentPath = _attachmentPath;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            VPatient currentPatient = PodosatDataProvider.GetVPatientByID(PatientID, Tools.CurrentLanguage);

            MailSender mailSender = new MailSender(currentPatient, AttachmentPath);
            // The Tag gives the MailSender a reference to the window that hosts it.
            mailSender.Tag = this;
            Layoutroot.Children.Add(mailSender);
        }
    }
}
