/*
 * Logs one session entry: an ID, a user name and an optional date.
 */
namespace P7DataCenter
{
    using System;
    
    public partial class SessionTrace
    {
        public string Sess_ID { get; set; }
        public string Sess_UserName { get; set; }
        public Nullable<System.DateTime> Sess_Date { get; set; }
    }
}
