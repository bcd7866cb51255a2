/*
 * The Entity Framework context through which the entity classes are queried and saved. Each DbSet
 * property exposes one entity type, and changes to tracked objects are written when SaveChanges is
 * called on the same instance. The context reads its model and connection from the configuration
 * entry named Podosat7Entities and refuses to build a model by convention. A DbContext instance
 * should not be shared across threads and should be disposed after a unit of work.
 */
namespace P7DataCenter
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class Podosat7Entities : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework look up a connection string called
        /// Podosat7Entities in the application configuration. If that entry is missing, it throws
        /// instead of creating a database by convention.
        /// </summary>
        public Podosat7Entities()
            : base("name=Podosat7Entities")
        {
        }
    
        /// <summary>
        /// Throwing UnintentionalCodeFirstException stops Entity Framework from building the model
        /// from these classes, so the model must come from the metadata referenced by the
        /// connection string. If that string is a plain database connection without model metadata,
        /// the first use of the context fails here.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// All 61 DbSet properties are virtual, so tests or subclasses can replace them. Because
        /// they have public setters, the DbContext base fills them in on construction. Each set is
        /// named after its entity type, so queries read as context.Patient.Where(...).
        /// </summary>
        public virtual DbSet<Acte> Acte { get; set; }
        public virtual DbSet<ActeDetail> ActeDetail { get; set; }
        public virtual DbSet<Agency> Agency { get; set; }
        public virtual DbSet<Antecedents> Antecedents { get; set; }
        public virtual DbSet<AppointmentType> AppointmentType { get; set; }
        public virtual DbSet<Bank> Bank { get; set; }
        public virtual DbSet<CardReader> CardReader { get; set; }
        public virtual DbSet<City> City { get; set; }
        public virtual DbSet<CustomCaption> CustomCaption { get; set; }
        public virtual DbSet<CustomColumns> CustomColumns { get; set; }
        public virtual DbSet<CustomFields> CustomFields { get; set; }
        public virtual DbSet<CustomFieldType> CustomFieldType { get; set; }
        public virtual DbSet<Documents> Documents { get; set; }
        public virtual DbSet<Entitiy> Entitiy { get; set; }
        public virtual DbSet<ExaminationBody> ExaminationBody { get; set; }
        public virtual DbSet<ExaminationEquipment> ExaminationEquipment { get; set; }
        public virtual DbSet<ExaminationPedicurie> ExaminationPedicurie { get; set; }
        public virtual DbSet<ExaminationPlumbLine> ExaminationPlumbLine { get; set; }
        public virtual DbSet<ExaminationPodoscopic> ExaminationPodoscopic { get; set; }
        public virtual DbSet<ExaminationShoe> ExaminationShoe { get; set; }
        public virtual DbSet<ExaminationSubPedicurie> ExaminationSubPedicurie { get; set; }
        public virtual DbSet<ExaminationWalking> ExaminationWalking { get; set; }
        public virtual DbSet<HeadQuarter> HeadQuarter { get; set; }
        public virtual DbSet<Interrogatory> Interrogatory { get; set; }
        public virtual DbSet<InterrogatoryChild> InterrogatoryChild { get; set; }
        public virtual DbSet<InterrogatoryHeader> InterrogatoryHeader { get; set; }
        public virtual DbSet<Logs> Logs { get; set; }
        public virtual DbSet<MailConfiguration> MailConfiguration { get; set; }
        public virtual DbSet<MailModels> MailModels { get; set; }
        public virtual DbSet<Moduls> Moduls { get; set; }
        public virtual DbSet<Parameter> Parameter { get; set; }
        public virtual DbSet<Pathology> Pathology { get; set; }
        /// <summary>
        /// A query on a set runs against the database only when it is enumerated. For example,
        /// context.Patient.Where(p =&gt; p.Pati_Deleted != true).ToList() sends one query and
        /// returns tracked Patient objects whose collections load on first access when lazy loading
        /// is on.
        /// </summary>
        public virtual DbSet<Patient> Patient { get; set; }
        public virtual DbSet<Patient_Antecedents> Patient_Antecedents { get; set; }
        public virtual DbSet<Patient_Lifeline> Patient_Lifeline { get; set; }
        public virtual DbSet<Patient_OtherValues> Patient_OtherValues { get; set; }
        public virtual DbSet<Patient_Prescriber> Patient_Prescriber { get; set; }
        public virtual DbSet<PatientEvents> PatientEvents { get; set; }
        public virtual DbSet<PedicurieOther> PedicurieOther { get; set; }
        public virtual DbSet<PodosatGridViewFilter> PodosatGridViewFilter { get; set; }
        public virtual DbSet<PodosatGridViewGroup> PodosatGridViewGroup { get; set; }
        public virtual DbSet<PodosatGridViewGroupDetails> PodosatGridViewGroupDetails { get; set; }
        public virtual DbSet<Practitioner> Practitioner { get; set; }
        public virtual DbSet<Practitioner_Columns> Practitioner_Columns { get; set; }
        public virtual DbSet<Practitioner_Moduls> Practitioner_Moduls { get; set; }
        public virtual DbSet<Prescriber> Prescriber { get; set; }
        public virtual DbSet<SessionTrace> SessionTrace { get; set; }
        public virtual DbSet<SmsLog> SmsLog { get; set; }
        public virtual DbSet<Speech> Speech { get; set; }
        public virtual DbSet<VPrescriber> VPrescriber { get; set; }
        public virtual DbSet<VPatient> VPatient { get; set; }
        public virtual DbSet<Patient_Pathology> Patient_Pathology { get; set; }
        public virtual DbSet<VAppointment> VAppointment { get; set; }
        public virtual DbSet<Appointment> Appointment { get; set; }
        public virtual DbSet<Notes> Notes { get; set; }
        public virtual DbSet<Payments> Payments { get; set; }
        public virtual DbSet<PrescriptionHeader> PrescriptionHeader { get; set; }
        public virtual DbSet<PrescriptionLine> PrescriptionLine { get; set; }
        public virtual DbSet<Prescriptions> Prescriptions { get; set; }
        public virtual DbSet<VActeDetails> VActeDetails { get; set; }
        public virtual DbSet<Reminder> Reminder { get; set; }
    }
}
