/*
 * Displays one prescriber's details in a set of text fields, optionally with the prescriber's
 * relation to the patient and a way to remove the view. The constructor loads the prescriber
 * record by ID. The Loaded handler applies translated captions and then copies the record's fields
 * into the controls. A non-empty TitleCode adds a relation caption and reveals the delete image,
 * title and relation fields. Deleting asks for confirmation and then detaches the control from its
 * parent panel.
 */
using P7DataCenter;
using PodosatLogManager;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AlleVo.SecondaryControls
{
	public partial class PrescriberView : UserControl
	{
		public P7DataCenter.VPrescriber CurrentPrescriber { get; set; }
		private string prescriberID;
		public string TitleCode { get; set; }
		/// <summary>
		/// The lookup runs at construction, not on load; a null or empty ID leaves
		/// CurrentPrescriber null, so Loaded fills no fields.
		/// </summary>
		public PrescriberView(string _prescriberID, string _titleCode = "")
		{
			this.InitializeComponent();
			prescriberID = _prescriberID;
			TitleCode = _titleCode;
			if (!string.IsNullOrEmpty(prescriberID))
				CurrentPrescriber = PodosatDataProvider.GetPrescriberByID(prescriberID);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "PatientEdit");
			if (CurrentPrescriber != null)
			{
				Pres_Title.Text = CurrentPrescriber.Pres_Title;
				Pres_FirstName.Text = CurrentPrescriber.Pres_FirstName;
				Pres_LastName.Text = CurrentPrescriber.Pres_LastName;
				Pres_Email.Text = CurrentPrescriber.Pres_MailAddress;
				Pres_Phone.Text = CurrentPrescriber.Pres_PhoneNumber;
				Pres_Address.Text = CurrentPrescriber.Pres_Address1;
				Pres_SecondPhone.Text = CurrentPrescriber.Pres_SecondPhoneNumber;
				Pres_PostCode.Text = CurrentPrescriber.Pres_PostCode;
				Pres_City.Text = CurrentPrescriber.City_name;
				Pres_Rpps.Text = CurrentPrescriber.Pres_RPPS;
				Pres_Adeli.Text = CurrentPrescriber.Pres_ADELI;
				Pres_Country.Text = CurrentPrescriber.Pres_Country;
				// The relation caption needs both a found prescriber and a TitleCode, but the
				// block below shows the relation fields whenever TitleCode is set, even with no
				// prescriber.
				if (!string.IsNullOrEmpty(TitleCode))
				{
					Pres_Relation.Text = PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "PatiPres_Title", TitleCode);
				}
			}
			if (!string.IsNullOrEmpty(TitleCode))
			{
				imgDelete.Visibility = Visibility.Visible;
				tbTitle.Visibility = Visibility.Visible;
				Pres_Relation.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Only a Yes answer detaches the control from its parent StackPanel; nothing in the data
		/// layer is called here.
		/// </summary>
		private void imgDelete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, "Podosat 7", true) == MessageBoxResult.Yes)
			{
				(this.Parent as StackPanel).Children.Remove(this);
			}
		}
	}
}
