namespace P7DataCenter.CustomClasses
{
    using System;

    /// <summary>
    /// One row of the patient lists, filled by raw SQL; City_Name is only returned by the full list.
    /// </summary>
    public class PatientVM
    {
        public string Pati_ID { get; set; }
        public string Pati_FirstName { get; set; }
        public string Pati_LastName { get; set; }
        public Nullable<DateTime> Pati_BirthDate { get; set; }
        public string City_Name { get; set; }

        /// <summary>
        /// "Last First", as the provider stores Pati_FullName.
        /// </summary>
        public string FullName
        {
            get { return ((Pati_LastName ?? "") + " " + (Pati_FirstName ?? "")).Trim(); }
        }

        /// <summary>
        /// "First Last".
        /// </summary>
        public string ReverseFullName
        {
            get { return ((Pati_FirstName ?? "") + " " + (Pati_LastName ?? "")).Trim(); }
        }

        /// <summary>
        /// dd/MM/yyyy, or an empty string when the birth date is unknown; never null.
        /// </summary>
        public string BirthDateString
        {
            get { return Pati_BirthDate.HasValue ? Pati_BirthDate.Value.ToString("dd/MM/yyyy") : ""; }
        }

        public string Display
        {
            get { return FullName + (Pati_BirthDate.HasValue ? " (" + BirthDateString + ")" : ""); }
        }
    }
}
