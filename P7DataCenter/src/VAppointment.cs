/*
 * Presents one flat appointment row: start date, duration, subject, order, room, status and motif,
 * with patient and practitioner names, the patient phone and birth date, and the related IDs.
 */
namespace P7DataCenter
{
    using System;
    
    public partial class VAppointment
    {
        public string Appo_ID { get; set; }
        public string Appo_PatientID { get; set; }
        public Nullable<System.DateTime> Appo_StartDate { get; set; }
        public Nullable<int> Appo_Duration { get; set; }
        public string Appo_Subject { get; set; }
        public Nullable<int> Appo_Order { get; set; }
        public string Prac_FullName { get; set; }
        /// <summary>
        /// Appo_Room and RoomID are separate columns, so the row carries both a room value and a
        /// room key.
        /// </summary>
        public string Appo_Room { get; set; }
        public string Appo_Status { get; set; }
        public string Appo_AgencyID { get; set; }
        public string Appo_Motif { get; set; }
        public string Pati_FullName { get; set; }
        public string PatientPhone { get; set; }
        public string Appo_PracticionnerID { get; set; }
        public string Appo_TypeID { get; set; }
        public string RoomID { get; set; }
        public Nullable<System.DateTime> Pati_BirthDate { get; set; }
    }
}
