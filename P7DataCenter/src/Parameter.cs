/*
 * Holds a named string value scoped by practitioner id and agency id, with audit fields and a
 * nullable deleted flag, kept in the Parameter set of Podosat7Entities.
 */
namespace P7DataCenter
{
    using System;
    
    public class Parameter
    {
        public string Param_ID { get; set; }
        public string Param_Name { get; set; }
        public string Param_PractitionerID { get; set; }
        /// <summary>
        /// Param_Value is always a string, so numeric or boolean settings must be parsed by whoever
        /// reads them.
        /// </summary>
        public string Param_Value { get; set; }
        public string Param_CreatedBy { get; set; }
        public Nullable<System.DateTime> Param_CreatedDate { get; set; }
        public string Param_UpdatedBy { get; set; }
        public Nullable<System.DateTime> Param_UpdatedDate { get; set; }
        public Nullable<bool> Param_Deleted { get; set; }
        public string Param_AgencyID { get; set; }
    
        public virtual Agency Agency { get; set; }
        public virtual Practitioner Practitioner { get; set; }
    }
}
