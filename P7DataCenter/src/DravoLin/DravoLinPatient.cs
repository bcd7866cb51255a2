/*
 * Carries one DravoLin patient record, with Poids, Pointure and Taille held as plain strings and
 * only BirthDate typed.
 */
namespace P7DataCenter.DravoLin
{
    using System;
    
    public partial class DravoLinPatient
    {
        public string PatientID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Poids { get; set; }
        public string Pointure { get; set; }
        public string Taille { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// BirthDate is not nullable, so an unset record reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public System.DateTime BirthDate { get; set; }
    }
}
