/*
 * Holds a patient's identity, contact details, body measurements, free-text anamnesis fields and
 * audit flags. It also carries references to an agency, city, headquarters, practitioner and
 * prescriber, plus collections of documents, events, appointments, reminders and several kinds of
 * link rows. It is read and written through the Patient set of Podosat7Entities. Reference ids and
 * navigation properties are separate auto-properties, and this class does not keep them in step.
 */
namespace P7DataCenter
{
    using System;
    using System.Collections.Generic;
    
    public class Patient
    {
        /// <summary>
        /// All ten collections start as empty HashSets, so a newly built patient can take child
        /// rows such as appointments before it is saved, and loops over them never meet null.
        /// </summary>
        public Patient()
        {
            this.Documents = new HashSet<Documents>();
            this.Patient_Antecedents = new HashSet<Patient_Antecedents>();
            this.Patient_Lifeline = new HashSet<Patient_Lifeline>();
            this.Patient_OtherValues = new HashSet<Patient_OtherValues>();
            this.Patient_Prescriber = new HashSet<Patient_Prescriber>();
            this.PatientEvents = new HashSet<PatientEvents>();
            this.SmsLog = new HashSet<SmsLog>();
            this.Patient_Pathology = new HashSet<Patient_Pathology>();
            this.Appointment = new HashSet<Appointment>();
            this.Reminder = new HashSet<Reminder>();
        }
    
        public string Pati_ID { get; set; }
        public string Pati_FirstName { get; set; }
        public string Pati_BirthName { get; set; }
        public string Pati_LastName { get; set; }
        public Nullable<System.DateTime> Pati_BirthDate { get; set; }
        public string Pati_Gender { get; set; }
        public string Pati_Address { get; set; }
        public string Pati_PostCode { get; set; }
        public string Pati_CityID { get; set; }
        public string Pati_PhoneNumber { get; set; }
        public string Pati_MobileNumber { get; set; }
        public string Pati_Sport1 { get; set; }
        public string Pati_Sport2 { get; set; }
        public string Pati_Profession { get; set; }
        public string Pati_Title { get; set; }
        public string Pati_FirstNameIfDiff { get; set; }
        public string Pati_LastNameIfDiff { get; set; }
        public string Pati_SecurityNumber { get; set; }
        public string Pati_MailAddress { get; set; }
        public string Pati_PracticionerID { get; set; }
        public string Pati_Remark { get; set; }
        public string Pati_CreatedBy { get; set; }
        public Nullable<System.DateTime> Pati_CreatedDate { get; set; }
        public string Pati_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Pati_UpdatedDate { get; set; }
        /// <summary>
        /// Deleted and Synchronised are nullable booleans, so a filter like Pati_Deleted != true
        /// keeps rows where the flag is null, while Pati_Deleted == false drops them.
        /// </summary>
        public Nullable<bool> Pati_Deleted { get; set; }
        public Nullable<bool> Pati_Synchronised { get; set; }
        public Nullable<int> Pati_Podosat6ID { get; set; }
        public string Pati_AgencyID { get; set; }
        /// <summary>
        /// Weight, foot size and height are nullable decimals, and arithmetic on them yields null
        /// if any operand is null: a weight of 70 with a null height gives null, not zero.
        /// </summary>
        public Nullable<decimal> Pati_Weight { get; set; }
        public Nullable<decimal> Pati_FootSize { get; set; }
        public Nullable<decimal> Pati_Height { get; set; }
        public string Pati_HeadQuarterID { get; set; }
        public string Pati_RedFlags { get; set; }
        public string Pati_Contrindications { get; set; }
        public string Pati_Precautions { get; set; }
        /// <summary>
        /// Pati_IMC is a separate stored string; nothing in this class derives it from the other
        /// fields.
        /// </summary>
        public string Pati_IMC { get; set; }
        public string Pati_Alimentation { get; set; }
        public string Pati_FamilialCadre { get; set; }
        public string Pati_PhysicalActivitys { get; set; }
        public string Pati_Hobbies { get; set; }
        public string Pati_ProfessionelCadre { get; set; }
        public string Pati_Sleeping { get; set; }
        public string Pati_LifeLine { get; set; }
        /// <summary>
        /// Pati_FullName is its own stored field; setting the first or last name does not update it
        /// here.
        /// </summary>
        public string Pati_FullName { get; set; }
        public string Pati_RemindNote { get; set; }
        public string Pati_OfficeNumber { get; set; }
        public string Pati_Memo { get; set; }
        public string Pati_AnamnesisMemo { get; set; }
        /// <summary>
        /// Besides this single prescriber id and the Prescriber reference, a patient can also hold
        /// any number of Patient_Prescriber rows, each with its own type.
        /// </summary>
        public string Pati_PrescriberID { get; set; }
        public string Pati_CountryCode { get; set; }
        public Nullable<bool> Pati_SentToDravoLin { get; set; }
    
        /// <summary>
        /// Because the navigation properties are virtual, Entity Framework can override them in
        /// proxies for lazy loading when proxy creation is enabled; reading an unloaded one after
        /// the context is disposed can then throw.
        /// </summary>
        public virtual Agency Agency { get; set; }
        public virtual City City { get; set; }
        public virtual ICollection<Documents> Documents { get; set; }
        public virtual HeadQuarter HeadQuarter { get; set; }
        public virtual ICollection<Patient_Antecedents> Patient_Antecedents { get; set; }
        public virtual ICollection<Patient_Lifeline> Patient_Lifeline { get; set; }
        public virtual ICollection<Patient_OtherValues> Patient_OtherValues { get; set; }
        public virtual Practitioner Practitioner { get; set; }
        public virtual ICollection<Patient_Prescriber> Patient_Prescriber { get; set; }
        public virtual ICollection<PatientEvents> PatientEvents { get; set; }
        public virtual ICollection<SmsLog> SmsLog { get; set; }
        public virtual Prescriber Prescriber { get; set; }
        public virtual ICollection<Patient_Pathology> Patient_Pathology { get; set; }
        public virtual ICollection<Appointment> Appointment { get; set; }
        public virtual ICollection<Reminder> Reminder { get; set; }
    }
}
