/*
 * Shows an earlier prescription item under its header name, with a panel that offers to copy the
 * item. Cloning copies the item into the current appointment for the current practitioner, closes
 * the panel and raises NeedsRefresh so the host can reload. On load, the border colour is picked
 * from the header's position in the agency's header list.
 */
using P7DataCenter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace AlleVo.SecondaryControls.Prescription
{
	public partial class PrescriptionCopyItemPresenter : UserControl
	{
		public PrescriptionHeader CurrentHeader { get; set; }
		public Prescriptions CurrentPrescription{ get; set; }

		public delegate void NeedsRefreshEventHandler(object sender);
		public event NeedsRefreshEventHandler NeedsRefresh;
		public PrescriptionCopyItemPresenter(Prescriptions prescription)
		{
			this.InitializeComponent();
			CurrentPrescription = prescription;
			// The header is fetched once, at construction, and reused by Loaded.
			CurrentHeader = P7DataCenter.PodosatDataProvider.GetPrescriptionHeaderByID(CurrentPrescription.Pres_HeaderID);
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			brdOpenClose.Visibility = Visibility.Collapsed;
		}

		private void btnClone_Click(object sender, RoutedEventArgs e)
		{
			P7DataCenter.PodosatDataProvider.ClonePrescriptionLine(CurrentPrescription, Tools.CurrentAppointment.Appo_ID, Tools.CurrentPrat.Prac_ID);
			// btnClose_Click ignores its arguments, so passing null event data is fine.
			btnClose_Click(btnClose, null);
			if (NeedsRefresh != null)
				NeedsRefresh(this);
		}

		private void btnOpenClose_Click(object sender, RoutedEventArgs e)
		{
			brdOpenClose.Visibility = Visibility.Visible;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			tbHeader.Text = CurrentHeader.Prhe_Display.ToUpper();
			tbDisplay.Text = CurrentPrescription.Prit_Posology;
			List<PrescriptionHeader> prescriptionHeaders = PodosatDataProvider.GetPrescriptionHeaders(Tools.CurrentPrat.Prac_AgencyID);
			// First throws InvalidOperationException if this header is absent from the agency's
			// list.
			PrescriptionHeader current = prescriptionHeaders.First(ro => ro.Prhe_ID == CurrentHeader.Prhe_ID);
			string bdColor = "DodgerBlue";
			// A header at index 2 with five static colours takes StaticColors[2]; index 7 with
			// five colours keeps DodgerBlue.
			if (prescriptionHeaders.IndexOf(current) < Tools.StaticColors.Count)
			{
				bdColor = Tools.StaticColors[prescriptionHeaders.IndexOf(current)];
			}
			brdBorder.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(bdColor));
		}
	}
}
