/*
 * Presents one flat prescriber row with identity, registration numbers, contact fields, city name
 * and country as text. It is a plain class with no reference or collection properties, so it
 * carries no related records.
 */
namespace P7DataCenter
{
    public partial class VPrescriber
    {
        public string Pres_ID { get; set; }
        public string Pres_FirstName { get; set; }
        public string Pres_LastName { get; set; }
        public string Pres_FullName { get; set; }
        public string Pres_Title { get; set; }
        public string Pres_IDNumber { get; set; }
        public string Pres_Speciality { get; set; }
        public string Pres_Address1 { get; set; }
        public string Pres_PostCode { get; set; }
        /// <summary>
        /// City_name holds text, whereas Prescriber holds Pres_CityID as a key.
        /// </summary>
        public string City_name { get; set; }
        public string Pres_PhoneNumber { get; set; }
        public string Pres_SecondPhoneNumber { get; set; }
        public string Pres_Fax { get; set; }
        public string Pres_MailAddress { get; set; }
        public string Pres_RPPS { get; set; }
        public string Pres_ADELI { get; set; }
        public string Pres_Country { get; set; }
    }
}
