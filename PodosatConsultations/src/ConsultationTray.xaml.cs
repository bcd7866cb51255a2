/*
 * Runs the consultation of Tools.CurrentPatient and Tools.CurrentAppointment. Each tab goes
 * through Show, which either reveals one of the two grids kept in the markup (symptoms,
 * prescription) or puts a freshly built control into grdContainer. The symptoms and prescription
 * tabs share one cycle: they build colored header buttons from the agency's headers, list the
 * appointment's saved entries with their count, and list past appointments that open in place.
 * Every insert, copy, save or reset writes through PodosatDataProvider and then reloads the list.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using AlleVo;
using AlleVo.SecondaryControls.Interrogatory;
using AlleVo.SecondaryControls.Prescription;
using P7DataCenter;
using PodosatAnamnesis;
using PodosatLogManager;
using PodosatRecette;
using SelsaLia;

namespace PodosatConsultations
{
    /// <summary>
    /// Consultation screen of the current patient and appointment: a strip of tabs switching the container.
    /// </summary>
    public partial class ConsultationTray : UserControl
    {
        public ConsultationTray()
        {
            InitializeComponent();
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "ConsultationTray");
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Tools.CurrentPatient must already be set when the control loads.
            cpPatient.PatientName = Tools.CurrentPatient.FullName;
            // Symptoms, prescription and receipts belong to an appointment
            Visibility withAppointment = Tools.CurrentAppointment != null ? Visibility.Visible : Visibility.Collapsed;
            tab_Symptoms.Visibility = tab_Prescription.Visibility = tab_Recette.Visibility = withAppointment;
            // The anamnesis tab opens first, by calling its handler directly.
            tab_Anamnesis_Clicked(tab_Anamnesis);
        }

        #region Tabs

        private void Show(UIElement content)
        {
            // Clearing the container and collapsing both grids first means only one tab's content
            // shows at a time; the two grids are toggled in place, never added to grdContainer.
            grdContainer.Children.Clear();
            grdSymptoms.Visibility = Visibility.Collapsed;
            grdPrescription.Visibility = Visibility.Collapsed;
            if (content == grdSymptoms || content == grdPrescription)
                content.Visibility = Visibility.Visible;
            else
                grdContainer.Children.Add(content);
        }

        private void tab_Anamnesis_Clicked(object sender)
        {
            // Each click builds a new AnamnesisMain; nothing of the previous instance is kept.
            Show(new AnamnesisMain());
        }

        private void tab_Symptoms_Clicked(object sender)
        {
            try
            {
                Show(grdSymptoms);
                // Headers and phrases are cleared so that repeated clicks on the tab rebuild them
                // rather than pile up duplicates.
                spHeaders.Children.Clear();
                wpChildren.Children.Clear();
                int i = 0;
                foreach (InterrogatoryHeader header in PodosatDataProvider.GetInterrogatoryFields(Tools.CurrentPrat.Prac_AgencyID))
                {
                    // Colors cycle through Tools.StaticColors: with 4 colors, the fifth header (i
                    // = 4) gets color 0 again.
                    HeaderPresenter hp = new HeaderPresenter(header.Inhe_ID, Tools.StaticColors[i++ % Tools.StaticColors.Count]);
                    hp.Click += Hp_Click;
                    spHeaders.Children.Add(hp);
                }
                LoadInterrogatories();
                spHistory.Children.Clear();
                // Tools.CurrentAppointment is read here, and this tab is only visible when it is
                // set (see UserControl_Loaded).
                foreach (Appointment appo in PodosatDataProvider.GetAppointmentsOfPatient(Tools.CurrentPatient.Pati_ID, Tools.CurrentAppointment.Appo_ID))
                {
                    HistoryItem hi = new HistoryItem(appo.Appo_ID);
                    hi.Opened += Hi_Opened;
                    spHistory.Children.Add(hi);
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "ConsultationSymptoms", true);
            }
        }

        private void tab_Prescription_Clicked(object sender)
        {
            try
            {
                Show(grdPrescription);
                // Any phraser left open from an earlier header is hidden until a header is picked
                // again.
                ppPhraser.Visibility = Visibility.Collapsed;
                spPrescriptionHeaders.Children.Clear();
                int i = 0;
                foreach (PrescriptionHeader header in PodosatDataProvider.GetPrescriptionHeaders(Tools.CurrentPrat.Prac_AgencyID))
                {
                    // This is the same color cycle as the symptom headers, so header k of either
                    // list gets color k modulo the color count.
                    PrescriptionHeaderPresenter php = new PrescriptionHeaderPresenter(header.Prhe_ID, Tools.StaticColors[i++ % Tools.StaticColors.Count]);
                    php.Click += Php_Click;
                    spPrescriptionHeaders.Children.Add(php);
                }
                LoadPrescriptions();
                spPrescriptionHistory.Children.Clear();
                foreach (Appointment appo in PodosatDataProvider.GetPrescriptionHistory(Tools.CurrentPatient.Pati_ID, Tools.CurrentAppointment.Appo_ID))
                {
                    PrescriptionHistoryItem phi = new PrescriptionHistoryItem(appo.Appo_ID);
                    phi.Opened += Phi_Opened;
                    spPrescriptionHistory.Children.Add(phi);
                }
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "ConsultationPrescription", true);
            }
        }

        private void tab_Acquisitions_Clicked(object sender)
        {
            AcquisitionsMain acquisitions = new AcquisitionsMain();
            // The handler is attached before showing, so the acquisition control can start the
            // external program through Acquisitions_SigmaClick.
            acquisitions.SigmaClick += Acquisitions_SigmaClick;
            Show(acquisitions);
        }

        private void tab_Recette_Clicked(object sender)
        {
            Show(new RecetteMain());
        }

        #endregion Tabs

        #region Symptoms

        private void LoadInterrogatories()
        {
            spInterrogatories.Children.Clear();
            foreach (P7DataCenter.Interrogatory inter in PodosatDataProvider.GetInterrogatoriesOfAppointment(Tools.CurrentAppointment.Appo_ID))
                spInterrogatories.Children.Add(new InterrogatoryPresenter(inter));
            // The count is the text GetSymptomesCount returns, refreshed together with the list.
            tbSymptomsCount.Text = PodosatDataProvider.GetSymptomesCount(Tools.CurrentAppointment.Appo_ID);
        }

        /// <summary>
        /// A header shows its phrases; a phrase picked becomes an answer of the appointment.
        /// </summary>
        private void Hp_Click(object sender)
        {
            HeaderPresenter hp = sender as HeaderPresenter;
            wpChildren.Children.Clear();
            // A new header replaces the phrases of the previous one, and each phrase takes on the
            // header's color.
            foreach (InterrogatoryChild child in PodosatDataProvider.GetInterrogatoryChildren(hp.CurrentHeader.Inhe_ID))
            {
                ChildPresenter cp = new ChildPresenter(hp.ColorCode, child);
                cp.Click += Cp_Click;
                wpChildren.Children.Add(cp);
            }
        }

        private void Cp_Click(object sender)
        {
            try
            {
                ChildPresenter cp = sender as ChildPresenter;
                // The header ID and the label text of the phrase are stored for this appointment
                // and practitioner, then the list is reloaded to show the new answer.
                PodosatDataProvider.InsertInterrogatory(Tools.CurrentAppointment.Appo_ID, Tools.CurrentPrat.Prac_ID, cp.CurrentChild.Inch_HeaderID, cp.CurrentChild.Inch_Label);
                LoadInterrogatories();
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "InsertInterrogatory", true);
            }
        }

        /// <summary>
        /// An opened past visit shows its answers, which can be copied into this one.
        /// </summary>
        private void Hi_Opened(object sender)
        {
            HistoryItem hi = sender as HistoryItem;
            HistoryPresenter presenter = new HistoryPresenter(hi.CurrentAppointment.Appo_ID);
            // NeedsRefresh reloads this appointment's answers and count.
            presenter.NeedsRefresh += (s) => LoadInterrogatories();
            // Inserting at the item's index before removing it keeps the opened visit in the same
            // place in the history.
            spHistory.Children.Insert(spHistory.Children.IndexOf(hi), presenter);
            spHistory.Children.Remove(hi);
        }

        private void btnResetInterrogatory_Click(object sender, RoutedEventArgs e)
        {
            // Only an explicit Yes clears the answers; any other result leaves them.
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, Tools.ProductName, true) == MessageBoxResult.Yes)
            {
                PodosatDataProvider.ResetInterrogatory(Tools.CurrentAppointment.Appo_ID);
                LoadInterrogatories();
            }
        }

        #endregion Symptoms

        #region Prescription

        private void LoadPrescriptions()
        {
            spPrescriptions.Children.Clear();
            foreach (Prescriptions pres in PodosatDataProvider.GetPrescriptionsOfAppointment(Tools.CurrentAppointment.Appo_ID))
                spPrescriptions.Children.Add(new PrescriptionPresenter(pres));
            tbPrescriptionCount.Text = PodosatDataProvider.GetPrescriptionCount(Tools.CurrentAppointment.Appo_ID);
        }

        private void Php_Click(object sender)
        {
            PrescriptionHeaderPresenter php = sender as PrescriptionHeaderPresenter;
            ppPhraser.Visibility = Visibility.Visible;
            // The phraser opens on the picked header in its color; ppPhraser_Back hides it and
            // ppPhraser_Saved reloads the list.
            ppPhraser.LoadHeader(php.CurrentHeader.Prhe_ID, false, php.ColorCode);
        }

        private void ppPhraser_Back(object sender)
        {
            ppPhraser.Visibility = Visibility.Collapsed;
        }

        private void ppPhraser_Saved(object sender)
        {
            // The phraser stays open after a save; only the list and count are refreshed.
            LoadPrescriptions();
        }

        private void Phi_Opened(object sender)
        {
            PrescriptionHistoryItem phi = sender as PrescriptionHistoryItem;
            PrescriptionHistoryPresenter presenter = new PrescriptionHistoryPresenter(phi.CurrentAppointment.Appo_ID);
            presenter.NeedsRefresh += (s) => LoadPrescriptions();
            // The opened visit takes the item's place in the list, as in the symptoms history.
            spPrescriptionHistory.Children.Insert(spPrescriptionHistory.Children.IndexOf(phi), presenter);
            spPrescriptionHistory.Children.Remove(phi);
        }

        private void btnResetPrescription_Click(object sender, RoutedEventArgs e)
        {
            // Only an explicit Yes clears the prescriptions of the appointment.
            if (LogManager.TorravexMessageBox(Tools.DeleteItemMessage, Tools.ProductName, true) == MessageBoxResult.Yes)
            {
                PodosatDataProvider.ResetPrescription(Tools.CurrentAppointment.Appo_ID);
                LoadPrescriptions();
            }
        }

        #endregion Prescription

        /// <summary>
        /// Starts the acquisition program configured in the application settings.
        /// </summary>
        private void Acquisitions_SigmaClick(object sender)
        {
            try
            {
                // The path is a plain concatenation, so Tools.SigmaRoot has to end with a
                // directory separator; a program that cannot start is logged, not thrown.
                Process.Start(Tools.SigmaRoot + Tools.SigmaExeName);
            }
            catch (Exception ex)
            {
                LogManager.ParseError(ex, "SigmaClick", true);
            }
        }
    }
}
