/*
 * Presents one flat patient row: identity, contact, audit, measurement and anamnesis fields,
 * followed by display text for city, country, sports, profession, gender, title, practitioner and
 * prescriber. Several fields come in pairs, such as Pati_CityID with City_Name and Pati_Sport1
 * with Sport1, so a name can be read without a further lookup. Only the dates, two flags,
 * Pati_Podosat6ID and the three decimals are typed; everything else is a string, and every typed
 * field is nullable.
 */
namespace P7DataCenter
{
    using System;
    
    public partial class VPatient
    {
        public string Pati_ID { get; set; }
        public string Pati_FirstName { get; set; }
        public string Pati_BirthName { get; set; }
        public string Pati_LastName { get; set; }
        /// <summary>
        /// Nullable, so a patient without a birth date yields null rather than DateTime.MinValue,
        /// and any age calculation must guard for it.
        /// </summary>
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
        /// <summary>
        /// The IfDiff names are plain strings beside the main names, and no rule here ties them to
        /// the first and last names.
        /// </summary>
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
        /// Null, true and false are three distinct states for these flags, so filters must decide
        /// how to treat null.
        /// </summary>
        public Nullable<bool> Pati_Deleted { get; set; }
        public Nullable<bool> Pati_Synchronised { get; set; }
        public Nullable<int> Pati_Podosat6ID { get; set; }
        public string Pati_AgencyID { get; set; }
        /// <summary>
        /// Weight, foot size and height are decimals here, but the external DravoLin record carries
        /// them as strings, so the exchange has to convert them.
        /// </summary>
        public Nullable<decimal> Pati_Weight { get; set; }
        public Nullable<decimal> Pati_FootSize { get; set; }
        public Nullable<decimal> Pati_Height { get; set; }
        public string Pati_HeadQuarterID { get; set; }
        public string Pati_RedFlags { get; set; }
        public string Pati_Contrindications { get; set; }
        public string Pati_Precautions { get; set; }
        /// <summary>
        /// Pati_IMC is text, unlike the decimal fields just above, so any numeric use needs parsing
        /// that can fail.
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
        /// Pati_FullName is its own column, and nothing here rebuilds it from the first and last
        /// names, so it can differ from them.
        /// </summary>
        public string Pati_FullName { get; set; }
        public string Pati_RemindNote { get; set; }
        public string Pati_OfficeNumber { get; set; }
        public string Pati_Memo { get; set; }
        public string Pati_AnamnesisMemo { get; set; }
        public string Pati_PrescriberID { get; set; }
        public string Pati_CountryCode { get; set; }
        /// <summary>
        /// Display text paired with Pati_ fields above, for example City_Name with Pati_CityID and
        /// Practitioner with Pati_PracticionerID; changing one does not change the other.
        /// </summary>
        public string City_Name { get; set; }
        public string Country { get; set; }
        public string Sport1 { get; set; }
        public string Sport2 { get; set; }
        public string Profession { get; set; }
        public string Gender { get; set; }
        public string Title { get; set; }
        public string Practitioner { get; set; }
        public string Prescriber { get; set; }
    }
}
