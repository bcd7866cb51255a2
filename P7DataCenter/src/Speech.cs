/*
 * Stores one speech command for a user, with a separate text column for each language code from FR
 * to TR, a type, created and updated dates, and a deleted flag.
 */
namespace P7DataCenter
{
    using System;
    
    public partial class Speech
    {
        public string Speech_ID { get; set; }
        public string Speech_Command { get; set; }
        public string Speech_UserID { get; set; }
        public Nullable<System.DateTime> Speech_CreatedDate { get; set; }
        public Nullable<System.DateTime> Speech_UpdatedDate { get; set; }
        public Nullable<bool> Speech_Deleted { get; set; }
        /// <summary>
        /// Each language has its own property, so adding a language means adding a property here,
        /// and lookups must pick the property by code.
        /// </summary>
        public string Speech_FR { get; set; }
        public string Speech_EN { get; set; }
        public string Speech_ES { get; set; }
        public string Speech_CS { get; set; }
        public string Speech_IT { get; set; }
        public string Speech_DE { get; set; }
        public string Speech_NL { get; set; }
        public string Speech_PL { get; set; }
        public string Speech_PT { get; set; }
        public string Speech_TR { get; set; }
        public string Speech_Type { get; set; }
    }
}
