using P7DataCenter.CustomClasses;
using System.Windows.Controls;
using System.Windows.Media;

namespace AlleVo.SecondaryControls.Home
{
    /// <summary>
    /// Disponibilité d'un membre de l'équipe sur l'accueil : pastille rouge "busy", verte "available".
    /// </summary>
    public partial class Availability : UserControl
    {
        public TeamStatusVM CurrentStatus { get; set; }

        public Availability(TeamStatusVM _status)
        {
            InitializeComponent();
            CurrentStatus = _status;
            tbPractitioner.Text = _status.Practitioner;
            tbStatusText.Text = _status.StatusText;
            elStatus.Fill = _status.Status == "busy" ? Brushes.IndianRed : Brushes.MediumSeaGreen;
        }
    }
}
