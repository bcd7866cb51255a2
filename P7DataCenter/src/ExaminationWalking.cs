/*
 * Holds one set of walking-exam values for an appointment, read and written through the
 * ExaminationWalking set of the Podosat7Entities context. Every observation field is a free
 * string, so no set of allowed values is enforced here. The date and integer fields are nullable
 * and stay null until they are assigned.
 */
namespace P7DataCenter
{
    using System;
    
    public class ExaminationWalking
    {
        /// <summary>
        /// Setting this id does not update the Appointment reference, and setting Appointment does
        /// not update this id; this class keeps them as two independent auto-properties.
        /// </summary>
        public string Exwa_AppointmentID { get; set; }
        public string Exwa_Mediopied { get; set; }
        public string Exwa_Neutre { get; set; }
        public string Exwa_Instabilite { get; set; }
        public string Exwa_Lateral { get; set; }
        public string Exwa_Posterieure { get; set; }
        public string Exwa_Mediale { get; set; }
        public string Exwa_Antalgique { get; set; }
        public string Exwa_Withcanne { get; set; }
        public string Exwa_Boiterie { get; set; }
        public string Exwa_Steppage { get; set; }
        public string Exwa_Externe { get; set; }
        public string Exwa_Physiologique { get; set; }
        public string Exwa_Parallele { get; set; }
        public string Exwa_Interne { get; set; }
        public string Exwa_Hyperpronation { get; set; }
        public string Exwa_Physiologiquedigit { get; set; }
        public string Exwa_Supination { get; set; }
        public string Exwa_Remarques { get; set; }
        public string Exwa_UpdatedBy { get; set; }
        public string Exwa_CreatedBy { get; set; }
        public Nullable<System.DateTime> Exwa_UpdatedDate { get; set; }
        public Nullable<System.DateTime> Exwa_CreatedDate { get; set; }
        public Nullable<int> Exwa_Podosat6ID { get; set; }
    
        public virtual Appointment Appointment { get; set; }
    }
}
