/*
 * Holds an entry with button name, type, image path, and action and controller names, linked to
 * practitioners through Practitioner_Moduls rows and stored via the Moduls set of
 * Podosat7Entities.
 */
namespace P7DataCenter
{
    using System;
    using System.Collections.Generic;
    
    public class Moduls
    {
        /// <summary>
        /// The link collection starts empty, so a new entry never exposes null.
        /// </summary>
        public Moduls()
        {
            this.Practitioner_Moduls = new HashSet<Practitioner_Moduls>();
        }
    
        public string Modu_ID { get; set; }
        public string Modu_ButtonName { get; set; }
        public string Modu_Type { get; set; }
        public string Modu_ImagePath { get; set; }
        public string Modu_ActionName { get; set; }
        public string Modu_ControllerName { get; set; }
        public string Modu_Name { get; set; }
        public Nullable<bool> Modu_OrderableByPrac { get; set; }
    
        public virtual ICollection<Practitioner_Moduls> Practitioner_Moduls { get; set; }
    }
}
