using P7DataCenter.CustomClasses;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Home
{
    /// <summary>
    /// Une consultation à venir du jour sur l'accueil : horaire, motif et salle, patient et téléphone.
    /// </summary>
    public partial class FollowingAppointments : UserControl
    {
        public ConsultationVM CurrentConsultation { get; set; }

        public FollowingAppointments(ConsultationVM _consultation)
        {
            InitializeComponent();
            CurrentConsultation = _consultation;
            tbTime.Text = _consultation.Time;
            tbFirstLine.Text = _consultation.FirstLine;
            tbSecondLine.Text = _consultation.SecondLine;
        }
    }
}
