/*
 * Models a prescriber with identity, registration numbers, contact, remark and audit fields,
 * linked to an agency, a city and the patients tied to them. The constructor fills both
 * collections with empty HashSets, so a new prescriber can take links at once. Patients are
 * reachable in two ways: directly through Patient, and through the Patient_Prescriber link
 * records.
 */
namespace P7DataCenter
{
    using System;
    using System.Collections.Generic;
    
    public partial class Prescriber
    {
        public Prescriber()
        {
            this.Patient_Prescriber = new HashSet<Patient_Prescriber>();
            this.Patient = new HashSet<Patient>();
        }
    
        public string Pres_ID { get; set; }
        public string Pres_FirstName { get; set; }
        public string Pres_LastName { get; set; }
        public string Pres_FullName { get; set; }
        public string Pres_Title { get; set; }
        public string Pres_IDNumber { get; set; }
        public string Pres_Profession { get; set; }
        public string Pres_Address1 { get; set; }
        public string Pres_PostCode { get; set; }
        public string Pres_CityID { get; set; }
        public string Pres_PhoneNumber { get; set; }
        public string Pres_SecondPhoneNumber { get; set; }
        public string Pres_Fax { get; set; }
        public string Pres_MailAddress { get; set; }
        public string Pres_Remark { get; set; }
        public string Pres_CreatedBy { get; set; }
        public Nullable<System.DateTime> Pres_CreatedDate { get; set; }
        public string Pres_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Pres_UpdatedDate { get; set; }
        /// <summary>
        /// Null, true and false are three distinct states for these flags.
        /// </summary>
        public Nullable<bool> Pres_Deleted { get; set; }
        public Nullable<bool> Pres_Synchronised { get; set; }
        public Nullable<int> Pres_Podosat6ID { get; set; }
        public string Pres_RPPS { get; set; }
        public string Pres_ADELI { get; set; }
        public string Pres_CountryID { get; set; }
        public string Pres_AgencyID { get; set; }
    
        public virtual Agency Agency { get; set; }
        public virtual City City { get; set; }
        public virtual ICollection<Patient_Prescriber> Patient_Prescriber { get; set; }
        /// <summary>
        /// Prescriber1 and Prescriber2 refer to the same type, so a prescriber can point to other
        /// prescribers; nothing here stops either one from being this instance.
        /// </summary>
        public virtual Prescriber Prescriber1 { get; set; }
        public virtual Prescriber Prescriber2 { get; set; }
        public virtual ICollection<Patient> Patient { get; set; }
    }
}
