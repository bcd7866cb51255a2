/*
 * Models a practitioner account: identity, contact, login, language and audit fields, with single
 * references to an agency and a head quarter and collections of every kind of record tied to the
 * practitioner. The constructor fills each collection with an empty HashSet, so a new instance can
 * be enumerated or added to straight away. Key fields such as Prac_AgencyID sit beside the
 * matching reference properties. Every value-type field is nullable, so a missing value stays null
 * instead of falling back to a default.
 */
namespace P7DataCenter
{
    using System;
    using System.Collections.Generic;
    
    public partial class Practitioner
    {
        /// <summary>
        /// Fills all sixteen collection properties; without this, reading or adding to a fresh
        /// Practitioner's collections would throw NullReferenceException. The setters are public,
        /// so a caller can still replace a set, or set it to null, later.
        /// </summary>
        public Practitioner()
        {
            this.CustomFields = new HashSet<CustomFields>();
            this.MailConfiguration = new HashSet<MailConfiguration>();
            this.MailModels = new HashSet<MailModels>();
            this.Parameter = new HashSet<Parameter>();
            this.Patient = new HashSet<Patient>();
            this.PodosatGridViewFilter = new HashSet<PodosatGridViewFilter>();
            this.PodosatGridViewGroup = new HashSet<PodosatGridViewGroup>();
            this.Practitioner_Columns = new HashSet<Practitioner_Columns>();
            this.Practitioner_Moduls = new HashSet<Practitioner_Moduls>();
            this.Appointment = new HashSet<Appointment>();
            this.Notes = new HashSet<Notes>();
            this.PrescriptionHeader = new HashSet<PrescriptionHeader>();
            // PrescriptionHeader1 is a relation separate from PrescriptionHeader, matching the two
            // Practitioner references that a PrescriptionHeader carries.
            this.PrescriptionHeader1 = new HashSet<PrescriptionHeader>();
            this.Prescriptions = new HashSet<Prescriptions>();
            // Prescriptions1 likewise stands apart from Prescriptions, matching the Practitioner
            // and Practitioner1 references on each Prescriptions item.
            this.Prescriptions1 = new HashSet<Prescriptions>();
            this.Reminder = new HashSet<Reminder>();
        }
    
        public string Prac_ID { get; set; }
        public string Prac_FirstName { get; set; }
        public string Prac_LastName { get; set; }
        public string Prac_FullName { get; set; }
        public string Prac_MailAddress { get; set; }
        public string Prac_Title { get; set; }
        public string Prac_Status { get; set; }
        public string Prac_IDNumber { get; set; }
        public string Prac_Speciality { get; set; }
        public string Prac_Address1 { get; set; }
        public string Prac_Address2 { get; set; }
        public string Prac_PostCode { get; set; }
        public string Prac_CityID { get; set; }
        public string Prac_PhoneNumber { get; set; }
        public string Prac_MobileNumber { get; set; }
        public string Prac_Fax { get; set; }
        public string Prac_Login { get; set; }
        public string Prac_AgendaColor { get; set; }
        public string Prac_Language { get; set; }
        public string Prac_CreatedBy { get; set; }
        public Nullable<System.DateTime> Prac_CreatedDate { get; set; }
        public string Prac_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Prac_UpdatedDate { get; set; }
        /// <summary>
        /// Prac_Deleted and Prac_Synchronised have three states: null is distinct from false, so
        /// filters must decide how to treat null.
        /// </summary>
        public Nullable<bool> Prac_Deleted { get; set; }
        public Nullable<bool> Prac_Synchronised { get; set; }
        public string Prac_Password { get; set; }
        public string Prac_Type { get; set; }
        public string Prac_AgencyID { get; set; }
        /// <summary>
        /// A nullable int, unlike the string keys around it, so a practitioner without this number
        /// holds null rather than zero.
        /// </summary>
        public Nullable<int> Prac_Podosat6ID { get; set; }
        public string Prac_HeadQuarterID { get; set; }
        public string Prac_Signature { get; set; }
        public string Prac_Gender { get; set; }
        public Nullable<bool> Prac_IsAdmin { get; set; }
        public string Prac_Country { get; set; }
    
        /// <summary>
        /// Agency and HeadQuarter sit beside Prac_AgencyID and Prac_HeadQuarterID, and nothing here
        /// keeps each pair in step, so changing one leaves the other as it was.
        /// </summary>
        public virtual Agency Agency { get; set; }
        public virtual ICollection<CustomFields> CustomFields { get; set; }
        public virtual HeadQuarter HeadQuarter { get; set; }
        public virtual ICollection<MailConfiguration> MailConfiguration { get; set; }
        public virtual ICollection<MailModels> MailModels { get; set; }
        public virtual ICollection<Parameter> Parameter { get; set; }
        public virtual ICollection<Patient> Patient { get; set; }
        public virtual ICollection<PodosatGridViewFilter> PodosatGridViewFilter { get; set; }
        public virtual ICollection<PodosatGridViewGroup> PodosatGridViewGroup { get; set; }
        public virtual ICollection<Practitioner_Columns> Practitioner_Columns { get; set; }
        public virtual ICollection<Practitioner_Moduls> Practitioner_Moduls { get; set; }
        public virtual ICollection<Appointment> Appointment { get; set; }
        public virtual ICollection<Notes> Notes { get; set; }
        public virtual ICollection<PrescriptionHeader> PrescriptionHeader { get; set; }
        public virtual ICollection<PrescriptionHeader> PrescriptionHeader1 { get; set; }
        public virtual ICollection<Prescriptions> Prescriptions { get; set; }
        public virtual ICollection<Prescriptions> Prescriptions1 { get; set; }
        public virtual ICollection<Reminder> Reminder { get; set; }
    }
}
