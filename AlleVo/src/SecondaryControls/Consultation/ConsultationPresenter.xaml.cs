/*
 * A WPF user control that displays a patient name through a property that reads and writes a named
 * text element directly.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Consultation
{
    /// <summary>
    /// Interaction logic for ConsultationPresenter.xaml
    /// </summary>
    public partial class ConsultationPresenter : UserControl
    {
        public string PatientName
        {
            get => tbPatientName.Text;
            set => tbPatientName.Text = value;
        }

        public ConsultationPresenter()
        {
            // Creates tbPatientName, so PatientName can only be read or set after this call has
            // run.
            InitializeComponent();
        }
    }
}
