/*
 * Lets the user pick a prescriber and a title, then replaces itself in its parent StackPanel with
 * a PrescriberView built from those two choices. On load it fills the prescriber list for the
 * current practitioner's agency and language, and fills the title list from captions. Cancel
 * simply removes the control, so it must sit directly in a StackPanel.
 */
using P7DataCenter;
using P7DataCenter.CustomClasses;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlleVo.SecondaryControls.Prescriber
{
	/// <summary>
	/// Interaction logic for AddPrescriber.xaml
	/// </summary>
	public partial class AddPrescriber : UserControl
	{
		#region Constructors
		/// <summary>
		/// Add prescriber window
		/// </summary>
		public AddPrescriber()
		{
			InitializeComponent();
		}
		#endregion Constructors

		private void imgCancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			(Parent as StackPanel).Children.Remove(this);
		}

		private void imgSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Index 0 counts as no choice, so both lists need index 1 or more; for example, title
			// 2 with prescriber 0 goes to the else branch.
			if (cmbTitleAddPrescriber.SelectedIndex > 0 && cmbProfessionelAddPrescriber.SelectedIndex > 0)
			{
				// The new view is added before this control is removed, because removal clears
				// Parent.
				string prescriberID = (cmbProfessionelAddPrescriber.SelectedItem as CustomItem).Value;
				string titleCode = (cmbTitleAddPrescriber.SelectedItem as CaptionVM).Code;
				(Parent as StackPanel).Children.Add(new PrescriberView(prescriberID, titleCode));
				(Parent as StackPanel).Children.Remove(this);
			}
			else
			{
				// Only the lists still at index 0 or below get the highlight border.
				if (cmbTitleAddPrescriber.SelectedIndex < 1) cmbTitleAddPrescriber.BorderBrush = Tools.BorderActiveBrush;
				if (cmbProfessionelAddPrescriber.SelectedIndex < 1) cmbProfessionelAddPrescriber.BorderBrush = Tools.BorderActiveBrush;
			}
		}

		private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			cmbProfessionelAddPrescriber.ItemsSource = PodosatDataProvider.GetPrescribers(Tools.CurrentPrat.Prac_AgencyID, Tools.CurrentLanguage);
			// Starting at index 0 shows the first entry, which save treats as unselected.
			cmbProfessionelAddPrescriber.SelectedIndex = 0;
			MultiLanguageHelper.FillCombobox(cmbTitleAddPrescriber, "PatiPres_Title", "", true);
		}
	}
}
