/*
 * Shows one payment as a row with its method and amount, and passes edit and delete clicks to
 * whoever subscribes; the row itself changes no data.
 */
using P7DataCenter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AlleVo.SecondaryControls.Recettes
{
	public partial class PaymentLine : UserControl
	{
		public Payments CurrentPayment { get; set; }
		public PaymentLine(Payments payment)
		{
			this.InitializeComponent();
			CurrentPayment = payment;
		}
		public delegate void DeleteClickEventHandler(object sender);
		public delegate void EditClickEventHandler(object sender);
		public event EditClickEventHandler EditClick;
		public event DeleteClickEventHandler DeleteClick;

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// A "check" payment appends its number, as in "Cheque (123456)"; other methods show
			// only the translated caption.
			tbPaymentMethod.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "Paym_Method", CurrentPayment.Paym_Method) + (CurrentPayment.Paym_Method == "check" ? " (" + CurrentPayment.Paym_CheckNumber + ")" : "");
			// N2 uses the current culture, so 1234.5 gives "1,234.50€" under en-US.
			tbAmount.Text = string.Format("{0:N2}", CurrentPayment.Paym_Amount) + "€";
		}

		private void imgDelete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (DeleteClick != null)
				DeleteClick(this);
		}

		private void imgEdit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (EditClick != null)
				EditClick(this);
		}
	}
}
