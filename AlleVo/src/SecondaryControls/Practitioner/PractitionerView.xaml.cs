/*
 * Shows one prescriber as a card. The constructor stores the record and a type label, and Loaded
 * first applies the "PractitionerView" language texts, then copies the prescriber's fields and the
 * label into the card's text elements. The remove icon is drawn at 0.5 opacity and goes to full
 * opacity while the pointer is over it.
 */
using P7DataCenter;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace AlleVo.SecondaryControls.Practitioner
{
    public partial class PractitionerView : UserControl
    {
        public VPrescriber Prescriber { get; set; }
        private string type;
        public PractitionerView(VPrescriber _prescriber, string _type)
        {
            this.InitializeComponent();
            Prescriber = _prescriber;
            this.type = _type;
        }

        /// <summary>
        /// Prescriber must be non-null by now, since each of its fields is read without a check.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "PractitionerView");

            Pres_Address.Text = Prescriber.Pres_Address1;
            Pres_Adeli.Text = Prescriber.Pres_ADELI;
            Pres_City.Text = Prescriber.City_name;
            Pres_Country.Text = Prescriber.Pres_Country;
            Pres_FirstName.Text = Prescriber.Pres_FirstName;
            Pres_LastName.Text = Prescriber.Pres_LastName;
            Pres_MailAddress.Text = Prescriber.Pres_MailAddress;
            Pres_PhoneNumber.Text = Prescriber.Pres_PhoneNumber;
            Pres_PostCode.Text = Prescriber.Pres_PostCode;
            Pres_RPPS.Text = Prescriber.Pres_RPPS;
            Pres_SecondPhoneNumber.Text = Prescriber.Pres_SecondPhoneNumber;
            tbType.Text = type;
        }

        private void imgRemove_MouseEnter(object sender, MouseEventArgs e)
        {
            imgRemove.Opacity = 1;
        }

        private void imgRemove_MouseLeave(object sender, MouseEventArgs e)
        {
            imgRemove.Opacity = 0.5;
        }
    }
}
