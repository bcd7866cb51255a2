/*
 * Holds a log record of method name, type, message, details, support type and date, kept in the
 * Logs set of Podosat7Entities.
 */
namespace P7DataCenter
{
    using System;
    
    public class Logs
    {
        public string Log_ID { get; set; }
        public string Log_MethodName { get; set; }
        public string Log_Type { get; set; }
        public string Log_Message { get; set; }
        public string Log_Details { get; set; }
        public Nullable<System.DateTime> Log_Date { get; set; }
        public string Log_SupportType { get; set; }
    }
}
