/*
 * Shows and edits a patient's anamnesis, meaning lifestyle texts, height, weight and a list of
 * patient events, using two panels that the edit and save buttons switch between. LoadPatient
 * fetches the patient and its events from PodosatDataProvider and fills most fields into two
 * controls each, plus two event lists. Saving first sends the events from lbxEvents, then copies
 * the edit controls into a freshly fetched Patient record and saves it. On success it returns to
 * view mode and reloads.
 */
using P7DataCenter;
using AlleVo;
using AlleVo.SecondaryControls.Patient;
using PodosatLogManager;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace PodosatAnamnesis
{
	public partial class AnamnesisMain : UserControl
	{
        /// <summary>
        /// Set by LoadPatient; ManageEvents and SavePatient read its Pati_ID, so a patient must
        /// have loaded before saving.
        /// </summary>
        public VPatient CurrentPatient { get; set; }

        public AnamnesisMain()
		{
			this.InitializeComponent();

            MultiLanguageHelper.InitialiseUserInterface(Layoutroot,"AnamnesisMain");

            // Shows whichever patient Tools.CurrentPatient holds when the control is constructed.
            LoadPatient(Tools.CurrentPatient.Pati_ID);
		}

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Enters edit mode; only a successful save in SavePatient switches back.
            btnSave.Visibility = svEdit.Visibility = Visibility.Visible;
            btnEdit.Visibility = svView.Visibility = Visibility.Collapsed;
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Events are sent before the patient fields, so they stay associated even if
            // SavePatient then reports a failure.
            ManageEvents();
            SavePatient();
        }
        /// <summary>
        /// Skips the PatientEventHeader row and any PatientEvent whose CurrentEvent is null, then
        /// passes the whole list with the current practitioner's ID.
        /// </summary>
        private void ManageEvents()
        {
            List<PatientEvents> theEvents = new List<PatientEvents>();
            foreach (var item in lbxEvents.Items)
            {
                if (item is PatientEvent)
                {
                    if ((item as PatientEvent).CurrentEvent != null)
                        theEvents.Add((item as PatientEvent).CurrentEvent);
                }
            }

            PodosatDataProvider.AssociateEvents(CurrentPatient.Pati_ID, theEvents,Tools.CurrentPrat.Prac_ID);
        }
        private void btnNewEvent_Click(object sender, RoutedEventArgs e)
        {
            // New rows use a null ID and the false flag, the same flag LoadPatient uses for
            // lbxEvents rows.
            lbxEvents.Items.Add(new PatientEvent(null, false));
        }

        public void LoadPatient(string patientID)
        {
            try
            {
                this.CurrentPatient = PodosatDataProvider.GetVPatientByID(patientID,Tools.CurrentLanguage);

                // A null height shows as empty text here, while the numeric editor below gets 0
                // instead.
                Pati_Height1.Text = CurrentPatient.Pati_Height == null ? "" : CurrentPatient.Pati_Height.ToString();
                Pati_Weight1.Text = CurrentPatient.Pati_Weight == null ? "" : CurrentPatient.Pati_Weight.ToString();
                Pati_Family.Text = txtFamilyEnvironment.Text = CurrentPatient.Pati_FamilialCadre;
                Pati_Professionel.Text = txtProfessionelEvironment.Text = CurrentPatient.Pati_ProfessionelCadre;
                Pati_Life.Text = txtLifeEnvironment.Text = CurrentPatient.Pati_LifeLine;
                Pati_IMC.Text = txtIMC.Text = CurrentPatient.Pati_IMC;
                Pati_Nutrition.Text = txtAlimentation.Text = CurrentPatient.Pati_Alimentation;
                Pati_Activity.Text = txtPhysicalActivities.Text = CurrentPatient.Pati_PhysicalActivitys;
                Pati_Hobby.Text = txtHobbies.Text = CurrentPatient.Pati_Hobbies;
                Pati_Precautions.Text = txtPrecautions.Text = CurrentPatient.Pati_Precautions;
                Pati_Sleep.Text = txtSleep.Text = CurrentPatient.Pati_Sleeping;
                Pati_RedFlag.Text = txtRedFlags.Text = CurrentPatient.Pati_RedFlags;
                Pati_contre.Text = txtContre.Text = CurrentPatient.Pati_Contrindications;
                txtMemoAnamnesis1.Text = txtMemoAnamnesis.Text = CurrentPatient.Pati_AnamnesisMemo;

                this.nuHeight1.Value = CurrentPatient.Pati_Height == null ? 0 : Convert.ToDouble(CurrentPatient.Pati_Height);
                this.nuWeight1.Value = CurrentPatient.Pati_Weight == null ? 0 : Convert.ToDouble(CurrentPatient.Pati_Weight);

                // Clearing both lists stops rows from doubling on reload; each list gets a header
                // first, then one row per event, with flag false in lbxEvents and true in
                // lbxEvents1.
                lbxEvents.Items.Clear();
                lbxEvents1.Items.Clear();
                    List<PatientEvents> Events = PodosatDataProvider.GetEventsOfPatient(CurrentPatient.Pati_ID);
                    this.lbxEvents.Items.Add(new PatientEventHeader());
                    this.lbxEvents1.Items.Add(new PatientEventHeader());
                    foreach (PatientEvents theEvent in Events)
                    {
                        this.lbxEvents.Items.Add(new PatientEvent(theEvent.Event_ID, false));
                        this.lbxEvents1.Items.Add(new PatientEvent(theEvent.Event_ID, true));
                    }
            }
            catch (Exception error)
            {
                // A failure stops filling at the failing step, leaving earlier controls updated
                // and later ones unchanged.
                LogManager.ParseError(error, "LoadAnamnesis", true);
            }
        }
        private void SavePatient()
        {
            // Edits a freshly fetched Patient entity rather than the VPatient view, stamping who
            // updated it and when.
            Patient p = PodosatDataProvider.GetPatientByID(this.CurrentPatient.Pati_ID);
            p.Pati_UpdatedBy = Tools.CurrentPrat.Prac_ID;
            p.Pati_UpdatedDate = DateTime.Now;
            // Zero or negative values are stored as null, so the 0 shown for a missing height
            // saves back as null; for example 0 gives null and 172 gives 172m.
            p.Pati_Height = (nuHeight1.Value != null && nuHeight1.Value > 0) ? Convert.ToDecimal(nuHeight1.Value) : new decimal?();
            p.Pati_Weight = (nuWeight1.Value != null && nuWeight1.Value > 0) ? Convert.ToDecimal(nuWeight1.Value) : new decimal?();
            p.Pati_IMC = txtIMC.Text;
            p.Pati_FamilialCadre = txtFamilyEnvironment.Text;
            p.Pati_LifeLine = txtLifeEnvironment.Text;
            p.Pati_ProfessionelCadre = txtProfessionelEvironment.Text;
            p.Pati_Alimentation = txtAlimentation.Text;
            p.Pati_PhysicalActivitys = txtPhysicalActivities.Text;
            p.Pati_Hobbies = txtHobbies.Text;
            p.Pati_Sleeping = txtSleep.Text;
            p.Pati_RedFlags = txtRedFlags.Text;
            p.Pati_Contrindications = txtContre.Text;
            p.Pati_AnamnesisMemo = txtMemoAnamnesis.Text;
            p.Pati_Precautions = txtPrecautions.Text;

                // The last argument is true only when CurrentPatient has no ID; the provider's
                // reply string is then compared to "success".
                string theResult = PodosatDataProvider.SavePatient(p,Tools.CurrentLanguage, CurrentPatient.Pati_ID == null);
                if (theResult == "success")
                {
                    btnSave.Visibility = svEdit.Visibility = Visibility.Collapsed;
                    btnEdit.Visibility = svView.Visibility = Visibility.Visible;
                    // Reloads from Tools.CurrentPatient rather than CurrentPatient, which
                    // refreshes both panels and both event lists.
                    LoadPatient(Tools.CurrentPatient.Pati_ID);
                }
                else
                {
                    // Any reply other than "success" is shown as the message, and the control
                    // stays in edit mode.
                    LogManager.TorravexMessageBox(theResult, "Podosat 7", true );
                }
        }
	}
}
