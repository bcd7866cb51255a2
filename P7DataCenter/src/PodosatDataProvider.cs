/*
 * Static data-access layer for the application. Most public methods open their own
 * Podosat7Entities context in a using block, run one query or update through Entity Framework or
 * raw SQL, and dispose the context before returning. Entities handed back are therefore no longer
 * tracked, and calls share nothing but the database. Many methods catch every exception, log it
 * through ParseError and return a neutral value such as null, false, an empty list, "error" or
 * "-1", so callers must check results rather than wait for exceptions. Labels in lists and
 * messages come from captions in the caller's language, and raw SQL picks the caption column
 * through SqlIdentifier and quotes literal values through EscapeSql. Many deletions only set a
 * flag to true, and queries keep rows whose flag is null; the payment methods below are copied
 * onto an appointment's act lines whenever a payment or act line changes.
 */
using P7DataCenter.CustomClasses;
using P7DataCenter.Helpers;
using P7DataCenter.Models;
using PodosatLogManager;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace P7DataCenter
{
    public class PodosatDataProvider
    {

        /// <summary>
        /// Returns the connection string a fresh context is built with. The context is created only
        /// to read it and is disposed at once. The return type is object, so callers must cast it
        /// or call ToString.
        /// </summary>
        public static object GetConnectionString()
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.Database.Connection.ConnectionString;
            }
        }
        #region USERS
        /// <summary>
        /// Finds the practitioner by an exact match on the mail address and stores the new password
        /// exactly as given. An address that matches no practitioner changes nothing and reports
        /// nothing. Any database error is logged and swallowed, so the caller gets no sign of
        /// success or failure.
        /// </summary>
        public static void UpdateClientPassword(string mailAddress, string newPassword)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Practitioner prac = context.Practitioner.Where(ro => ro.Prac_MailAddress == mailAddress).FirstOrDefault();
                    if (prac != null)
                    {
                        prac.Prac_Password = newPassword;
                        context.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("UpdateClientPassword", true);
            }
        }



        #endregion
        /// <summary>
        /// Hard delete: the mail model row is removed from the table, not flagged. An id that
        /// matches no row does nothing, and errors are only logged.
        /// </summary>
        public static void DeleteMailModel(string id)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    MailModels model = context.MailModels.Where(ro => ro.Mamo_ID == id).FirstOrDefault();
                    if (model != null)
                    {
                        context.MailModels.Remove(model);
                        context.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("AssociateReminders", true);
            }
        }






        /// <summary>
        /// Passes straight through to ContentHelper; no context is opened here.
        /// </summary>
        public static List<CustomClasses.CaptionVM> GetCurrentContent(string language)
        {
            return ContentHelper.GetCurrentContent(language);
        }




        /// <summary>
        /// Writes one row per call under a fresh GUID, stamped with the local time, so repeated
        /// logins by the same user add rows rather than update one. LastSessions reads these rows
        /// back. There is no try/catch here, so a database failure reaches the caller.
        /// </summary>
        public static void TraceSession(string userName)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                string sessionID = Guid.NewGuid().ToString();
                context.SessionTrace.Add(new SessionTrace
                {
                    Sess_Date = DateTime.Now,
                    Sess_ID = sessionID,
                    Sess_UserName = userName
                });
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Only the argument is lowercased, so a stored address that contains capitals matches only
        /// if the database collation ignores case. Any error is logged and read as "no such user",
        /// so a database failure looks the same as an unknown account.
        /// </summary>
        public static bool UserExists(string userName)
        {
            bool userExists;
            using (Podosat7Entities context = new Podosat7Entities())
            {
                try
                {
                    userExists = context.Practitioner.Any(ro => ro.Prac_MailAddress == userName.ToLower());
                }
                catch (Exception ex)
                {
                    ex.ParseError("LastSessions", true);
                    userExists = false;
                }
            }
            return userExists;

        }

        /// <summary>
        /// Groups sessions by user name and orders the groups by their latest date, so each name
        /// appears once, most recent first. For example, userA at 9:00 and 11:00 and userB at 10:00
        /// give [userA, userB]. On error the list stays empty because res is only replaced after
        /// ToList succeeds.
        /// </summary>
        public static List<string> LastSessions()
        {
            List<string> res = new List<string>();
            using (Podosat7Entities context = new Podosat7Entities())
            {
                try
                {
                    res = context.SessionTrace.GroupBy(ro => ro.Sess_UserName)
                           .OrderByDescending(g => g.Max(ro => ro.Sess_Date))
                           .Select(g => g.Key)
                           .ToList();
                }
                catch (Exception ex)
                {
                    ex.ParseError("LastSessions", true);
                }
            }

            return res;

        }

        /// <summary>
        /// Returns every mail model sorted by subject, with no deleted filter and no catch.
        /// </summary>
        public static List<MailModels> GetMailModels()
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.MailModels.OrderBy(ro => ro.Mamo_Subject).ToList();
            }
        }


        /// <summary>
        /// Passes straight through to ContentHelper; no context is opened here.
        /// </summary>
        public static Practitioner GetUser(string userName, string password)
        {
            return ContentHelper.GetUser(userName, password);
        }


        /// <summary>
        /// The model is keyed by a new GUID string, so the caller does not supply an id. Failures
        /// are logged and swallowed, and the caller cannot tell whether the row was saved.
        /// </summary>
        public static void InsertMailModel(string subject, string message)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    MailModels model = new MailModels();
                    model.Mamo_Subject = subject;
                    model.Mamo_Body = message;
                    model.Mamo_ID = Guid.NewGuid().ToString();
                    context.MailModels.Add(model);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertMailModel", true);
            }
        }





        #region Captions

        /// <summary>
        /// Passes straight through to ContentHelper for the language list.
        /// </summary>
        public static List<CustomItem> GetAvailableLanguages()
        {
            return ContentHelper.GetDisponibleLanguages();
        }

        /// <summary>
        /// Returns the per-language view of a family through ContentHelper. The overload below
        /// returns raw entities instead.
        /// </summary>
        public static List<CustomClasses.CaptionVM> GetCaptionsByFamily(string language, string family)
        {

            return ContentHelper.GetCurrentContentByFamily(language, family);
        }
        /// <summary>
        /// Returns the raw CustomCaption rows of a family that are not flagged deleted, in
        /// Capt_Order order. Each row carries every language column, which is what the caption
        /// editing methods below work on.
        /// </summary>
        public static List<CustomCaption> GetCaptionsByFamily(string family)
        {

            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.CustomCaption.Where(ro => ro.Capt_Deleted == null && ro.Capt_Family == family)
                    .OrderBy(ro => ro.Capt_Order)
                    .ToList();
            }
        }


        /// <summary>
        /// Finds the caption by family and code and copies all twelve language columns from cc.
        /// Order, deleted flag and other fields stay as stored. The result is true only after
        /// SaveChanges succeeds. Any exception is logged and gives false, including the one thrown
        /// when the family/code pair matches no row and customCaption is null.
        /// </summary>
        public static bool UpdateCaption(CustomCaption cc)
        {

            CustomCaption customCaption;
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    customCaption = context.CustomCaption.Where(ro => ro.Capt_Family == cc.Capt_Family && ro.Capt_Code == cc.Capt_Code).FirstOrDefault();
                    customCaption.Capt_FR = cc.Capt_FR;
                    customCaption.Capt_EN = cc.Capt_EN;
                    customCaption.Capt_CH = cc.Capt_CH;
                    customCaption.Capt_CS = cc.Capt_CS;
                    customCaption.Capt_DE = cc.Capt_DE;
                    customCaption.Capt_ES = cc.Capt_ES;
                    customCaption.Capt_IT = cc.Capt_IT;
                    customCaption.Capt_JA = cc.Capt_JA;
                    customCaption.Capt_NL = cc.Capt_NL;
                    customCaption.Capt_PL = cc.Capt_PL;
                    customCaption.Capt_PT = cc.Capt_PT;
                    customCaption.Capt_TR = cc.Capt_TR;

                    context.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                ex.ParseError("UpdateCaption", true);
                return false;
            }
        }

        /// <summary>
        /// A new caption goes to the end of its family. Its order is the number of rows already in
        /// the family, deleted ones included, plus one; for example, four existing rows give order
        /// 5. Convert.ToInt16 throws above 32767, and the catch turns that into false.
        /// </summary>
        public static bool InsertCaption(CustomCaption cc)
        {
            int existingCaptions;
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    existingCaptions = context.CustomCaption.Where(ro => ro.Capt_Family == cc.Capt_Family).Count();
                    cc.Capt_Order = Convert.ToInt16(existingCaptions + 1);
                    context.CustomCaption.Add(cc);
                    context.SaveChanges();

                }
                return true;
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertCaption", true);
                return false;
            }
        }

        /// <summary>
        /// Each caption's position in the list becomes its order, counting from 0, so [a, b, c] get
        /// 0, 1 and 2. InsertCaption counts from 1, so the two methods agree only on relative
        /// order. IndexOf finds the first equal element, so an instance listed twice gets its first
        /// position both times.
        /// </summary>
        public static void SetCaptionsOrder(List<CustomCaption> captions)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    foreach (CustomCaption caption in captions)
                    {
                        // ExecuteSqlCommand sends each UPDATE as soon as it is called, so no
                        // SaveChanges follows. A failure partway through leaves the earlier rows
                        // already renumbered.
                        context.Database.ExecuteSqlCommand("UPDATE CustomCaption SET Capt_ORDER = {0} WHERE Capt_ID = {1}",
                            captions.IndexOf(caption), caption.Capt_ID);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("SetCaptionsOrder", true);
            }
        }

        /// <summary>
        /// Soft delete: sets Capt_Deleted so that GetCaptionsByFamily(family) stops returning the
        /// row. Returns true when a row was flagged, and false when none matched or an error
        /// occurred.
        /// </summary>
        public static bool DeleteCaption(string family, string code)
        {
            CustomCaption customCaption;
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    customCaption = context.CustomCaption.Where(ro => ro.Capt_Family == family && ro.Capt_Code == code).FirstOrDefault();
                    if (customCaption != null)
                    {
                        customCaption.Capt_Deleted = true;
                        context.SaveChanges();
                        return true;
                    }
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("DeleteCaption", true);
                return false;
            }
        }

        /// <summary>
        /// Returns the caption text for the language, or the code itself when no caption is found,
        /// so an untranslated entry shows its code instead of a blank. The statistics methods below
        /// rely on this: they pass names and codes that may have no caption and still get readable
        /// text.
        /// </summary>
        public static string GetCaptionByFamilyAndCode(string language, string family, string code)
        {

            CaptionVM caption = ContentHelper.GetCurrentContentByFamilyAndCode(language, family, code);
            if (caption != null)
                return caption.Display;
            else
                return code;

        }
        /// <summary>
        /// Does the same lookup with the parameters in another order, passing family then code on
        /// to ContentHelper. When nothing is found it returns "?" instead of the code.
        /// </summary>
        public static string GetCaptionByCodeAndFamily(string language, string code, string family)
        {
            CaptionVM caption = ContentHelper.GetCurrentContentByCodeAndFamily(language, family, code);
            if (caption != null)
                return caption.Display;
            else
                return "?";

        }

        /// <summary>
        /// The country list is just the "country" caption family. The context opened here is not
        /// used by the call.
        /// </summary>
        public static List<CustomClasses.CaptionVM> GetCountries(string currentLanguage)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return GetCaptionsByFamily(currentLanguage, "country");
            }

        }


        /// <summary>
        /// Returns the first configuration row. It gives null both when the table is empty and when
        /// the query fails, and callers cannot tell the two apart.
        /// </summary>
        public static MailConfiguration GetMailConfig()
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.MailConfiguration.FirstOrDefault();

                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetMailConfig", true);
                return null;
            }
        }

        /// <summary>
        /// Upsert keyed on Mail_ID. When no row has that id, the given object is added whole and
        /// returned. Otherwise six mail fields are copied onto the stored row and that row is
        /// returned. Any error gives null.
        /// </summary>
        public static MailConfiguration InsertOrUpdateMailConfig(MailConfiguration currentConfig)
        {
            MailConfiguration conf;
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    conf = context.MailConfiguration.Where(ro => ro.Mail_ID == currentConfig.Mail_ID).FirstOrDefault();
                    if (conf == null)
                    {
                        context.MailConfiguration.Add(currentConfig);
                        context.SaveChanges();
                        return currentConfig;
                    }
                    else
                    {
                        conf.Mail_OutgoingServer = currentConfig.Mail_OutgoingServer;
                        conf.Mail_Port = currentConfig.Mail_Port;
                        conf.Mail_Sender = currentConfig.Mail_Sender;
                        conf.Mail_SSL = currentConfig.Mail_SSL;
                        conf.Mail_Title = currentConfig.Mail_Title;
                        conf.Mai_Password = currentConfig.Mai_Password;

                        context.SaveChanges();
                        return conf;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InserOrUpdateMailConfig", true);
                return null;
            }
        }
        #endregion
        #region APPOINTMENTS
        /// <summary>
        /// Lists start times at which a slot of duration minutes is free for the practitioner and
        /// room. The scan runs from now until one hour past endDate, inside an 8:00 to 20:00 day.
        /// An empty practitionerID makes every appointment that has a practitioner count as busy;
        /// an empty roomID removes the room filter. On error, the slots gathered so far are
        /// returned.
        /// </summary>
        public static List<DateTime> GetAvailableSlots(string practitionerID, string roomID, int duration, DateTime endDate)
        {
            List<DateTime> activeSlots = new List<DateTime>();
            try
            {
                // Seconds and smaller units are dropped so that candidates fall on whole minutes;
                // 9:14:37 starts the scan at 9:14.
                DateTime startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
                DateTime end = endDate.AddHours(1);
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    // Keeps appointments that are still running after the scan start and that
                    // start before the scan end. The end time is start plus duration, computed in
                    // SQL through DbFunctions.AddMinutes, so an appointment that began earlier but
                    // is not over still blocks time.
                    List<VAppointment> existingSlots = context.VAppointment
                        .Where(ro => DbFunctions.AddMinutes(ro.Appo_StartDate, ro.Appo_Duration) > startDate
                        && ro.Appo_StartDate < end &&
                        (practitionerID.Length > 0 ? ro.Appo_PracticionnerID == practitionerID : ro.Appo_PracticionnerID != null)
                        && (roomID.Length > 0 ? ro.RoomID == roomID : true))
                        .ToList();

                    // Each appointment becomes an in-memory interval. The .Value reads expect
                    // every row to have a start and a duration; a null throws and ends the scan
                    // through the catch.
                    List<AppointmentSlot> occupations = new List<AppointmentSlot>();
                    foreach (VAppointment slot in existingSlots)
                    {
                        occupations.Add(new AppointmentSlot
                        {
                            StartDate = slot.Appo_StartDate.Value,
                            Duration = slot.Appo_Duration.Value,
                            EndDate = slot.Appo_StartDate.Value.AddMinutes(slot.Appo_Duration.Value)
                        });
                    }
                    // Each pass first moves the candidate into working hours, then advances it by
                    // one minute before testing it. The first slot offered is therefore one minute
                    // after now, or 8:01.
                    while (startDate < end)
                    {
                        // At or after 20:00 the scan jumps to 8:00 on the next day; 20:10 becomes
                        // 8:00 and then 8:01 after the one-minute step below.
                        if (startDate.Hour >= 20)
                        {
                            startDate = new DateTime(startDate.AddDays(1).Year, startDate.AddDays(1).Month, startDate.AddDays(1).Day, 8, 0, 0);
                        }
                        else if (startDate.Hour < 8)
                        {
                            // Before 8:00 only the hour is raised and the minutes are kept; 7:30
                            // becomes 8:30 and then 8:31.
                            startDate = startDate.AddHours(8 - startDate.Hour);
                        }
                        startDate = startDate.AddMinutes(1);
                        DateTime endLimit = startDate.AddMinutes(duration);
                        // Both bounds are inclusive, so a slot that ends exactly when an
                        // appointment starts, or starts exactly when one ends, counts as occupied.
                        bool occupied = occupations.Any(ro => ro.StartDate <= endLimit && ro.EndDate >= startDate);
                        if (!occupied)
                        {
                            activeSlots.Add(startDate);
                            // A free slot moves the scan past the slot plus a five-minute gap, and
                            // the one-minute step at the top of the loop adds another minute.
                            // Consecutive free slots are therefore duration + 6 minutes apart:
                            // 30-minute slots from 9:01 give 9:01, 9:37, 10:13. An occupied
                            // candidate advances only one minute per pass.
                            startDate = startDate.AddMinutes(duration + 5);
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetAvailableSlots", true);
            }
            return activeSlots;
        }


        #endregion
        /// <summary>
        /// Raw SQL maps straight onto PatientVM. The city name comes from a left join and is null
        /// when the patient has no city. Flagged patients are left out, and the list is sorted by
        /// last name, then first name. There is no catch here.
        /// </summary>
        public static List<CustomClasses.PatientVM> GetAllPatients()
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                string sql = "SELECT Pati_FirstName, Pati_LastName, Pati_ID, City_Name, Pati_BirthDate FROM Patient LEFT OUTER JOIN City ON Pati_CityID = City_ID WHERE Pati_Deleted IS NULL ORDER BY Pati_LastName, Pati_FirstName";
                return context.Database.SqlQuery<PatientVM>(sql).ToList();
            }
        }

        /// <summary>
        /// Returns the patient's reminders that are not flagged deleted, oldest date first.
        /// Completed ones are included.
        /// </summary>
        public static List<Reminder> GetRemindersOfPatient(string pati_ID)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.Reminder.Where(ro => ro.Remi_Deleted == null && ro.Remi_PatientID == pati_ID).OrderBy(ro => ro.Remi_Date).ToList();
            }
        }

        /// <summary>
        /// Returns the patient's events that are not flagged deleted, newest first.
        /// </summary>
        public static List<PatientEvents> GetEventsOfPatient(string pati_ID)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.PatientEvents.Where(ro => ro.Event_Deleted == null && ro.Event_PatientID == pati_ID).OrderByDescending(ro => ro.Event_Date).ToList();
            }
        }



        /// <summary>
        /// Each item pairs the prescriber id with the link type stored on the link, which is the
        /// type AssociatePrescribers writes from Pres_Title, not the prescriber's name.
        /// </summary>
        public static List<CustomClasses.CustomItem> GetMedicalTeamOfPatient(string pati_ID)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.Patient_Prescriber.Where(ro => ro.Papr_PatientID == pati_ID).Select(ro => new CustomItem { Value = ro.Papr_PrescriberID, Display = ro.Papr_Type }).ToList();
            }
        }

        /// <summary>
        /// Returns active, non-deleted practitioners of the agency whose type is "practitioner",
        /// sorted by name, with a "none" entry first labelled by the "display"/"none" caption.
        /// </summary>
        public static List<CustomClasses.CustomItem> GetPractitioners(string agencyID, string language)
        {
            List<CustomClasses.CustomItem> practitioners = new List<CustomClasses.CustomItem>();

            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    practitioners = context.Practitioner.Where(ro => ro.Prac_Deleted == null && ro.Prac_AgencyID == agencyID && ro.Prac_Status == "active" && ro.Prac_Type == "practitioner")
                        .OrderBy(ro => ro.Prac_FullName)
                        .Select(ro => new CustomItem
                        {
                            Display = ro.Prac_FullName,
                            Value = ro.Prac_ID
                        }).ToList();
                    // If this lookup returns null, reading Display throws. The catch then returns
                    // the list already filled above, without the "none" entry.
                    CaptionVM noneCaption = ContentHelper.GetCurrentContentByFamilyAndCode(language, "display", "none");
                    practitioners.Insert(0, new CustomItem("none", noneCaption.Display));
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPractitioners", true);
            }
            return practitioners;
        }

        public static Practitioner GetPractitionerByID(string id)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Practitioner.Where(ro => ro.Prac_ID == id).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPractitionerByID", true);
                return null;
            }
        }

        /// <summary>
        /// Makes two lookups: first the link of the given type for this patient, then the
        /// prescriber view row it points to. The result is null when either is absent or when an
        /// error occurs.
        /// </summary>
        public static VPrescriber GetPrescriberOfPatient(string patientID, string type)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Patient_Prescriber link = context.Patient_Prescriber.Where(ro => ro.Papr_PatientID == patientID && ro.Papr_Type == type).FirstOrDefault();
                    if (link != null)
                    {
                        return context.VPrescriber.Where(ro => ro.Pres_ID == link.Papr_PrescriberID).FirstOrDefault();
                    }
                    else
                        return null;
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPrescriberOfPatient", true);
                return null;
            }
        }
        /// <summary>
        /// Builds the list the same way as GetPractitioners: prescribers of the agency that are not
        /// flagged deleted, sorted by name, with a captioned "none" entry first. A null caption
        /// leaves the list without that entry.
        /// </summary>
        public static List<CustomItem> GetPrescribers(string agencyID, string language)
        {
            List<CustomItem> prescribers = new List<CustomItem>();

            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    prescribers = context.Prescriber.Where(ro => ro.Pres_Deleted == null && ro.Pres_AgencyID == agencyID).OrderBy(ro => ro.Pres_FullName).Select(ro => new CustomItem { Display = ro.Pres_FullName, Value = ro.Pres_ID }).ToList();
                    CaptionVM noneCaption = ContentHelper.GetCurrentContentByFamilyAndCode(language, "display", "none");
                    prescribers.Insert(0, new CustomItem("none", noneCaption.Display));
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPrescribers", true);
            }
            return prescribers;
        }

        /// <summary>
        /// Prefix match: a SQL wildcard is appended, so "750" finds every city whose post code
        /// starts with 750. Tag carries the city's full post code. The result is null, not an empty
        /// list, on error.
        /// </summary>
        public static List<CustomClasses.CustomItem> GetCitiesByPostcode(string postCode)
        {
            List<CustomClasses.CustomItem> res = null;
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    string sql = "SELECT City_Name AS Display, City_ID AS Value, City_PostCode AS Tag FROM City WHERE City_PostCode LIKE @CP ORDER BY City_Name";
                    res = context.Database.SqlQuery<CustomItem>(sql, new SqlParameter("@CP", postCode + "%")).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetCitiesByPostCode", true);
            }
            return res;
        }

        /// <summary>
        /// On error this returns an empty City with blank id and name rather than null, so callers
        /// reading the name get "". An id that matches nothing still returns null.
        /// </summary>
        public static City GetCityByID(string id)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    return ctx.City.Where(ro => ro.City_ID == id).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetCityByID", true);
                return new City() { City_ID = "", City_Name = "" };
            }
        }

        /// <summary>
        /// Returns the reminder with this id, flagged or not; no catch.
        /// </summary>
        public static Reminder GetReminder(string reminderID)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.Reminder.Where(ro => ro.Remi_ID == reminderID).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns open reminders (not flagged deleted, not completed) that the practitioner is
        /// assigned to or created. Each comes with the patient's name, the practitioner's name and
        /// the start of the patient's latest non-deleted appointment. A null pratID becomes "" so
        /// the parameter always carries a string. The date window is applied in memory after the
        /// query.
        /// </summary>
        public static List<ReminderVM> GetHomeReminders(string pratID, string mode)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    string sql = @"SELECT Remi_ID, Remi_Completed, Remi_Date, Remi_Message, Remi_PatientID, Remi_PractitionerID, Pati_FullName AS PatientName, Prac_FullName AS PractitionerName, (SELECT TOP 1 Appo_StartDate FROM Appointment WHERE Appo_PatientID = Pati_ID AND Appo_Deleted IS NULL ORDER BY Appo_StartDate DESC ) AS LastAppointmentDate FROM Reminder INNER JOIN Patient ON Pati_ID = Remi_PatientID LEFT OUTER JOIN Practitioner ON Prac_ID = Remi_PractitionerID WHERE Remi_Deleted IS NULL AND Remi_Completed IS NULL AND (Remi_PractitionerID = @pratID OR Remi_CreatedBy = @pratID)";
                    List<ReminderVM> reminders = context.Database.SqlQuery<ReminderVM>(sql, new SqlParameter("@pratID", pratID ?? "")).ToList();
                    // The default window is everything before midnight at the start of tomorrow.
                    // There is no lower bound, so overdue reminders always appear.
                    DateTime maxDate = DateTime.Now.AddDays(1).Date;
                    if (mode == "week-view")
                    {
                        int daysToAdd = 0;
                        // The table counts the days up to the next Monday, kept at the current
                        // time of day. Wednesday adds 5 and Sunday adds 1, while Monday adds 7, so
                        // on a Monday the window runs to the following Monday, not to today.
                        switch (DateTime.Now.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                daysToAdd = 1;
                                break;
                            case DayOfWeek.Monday:
                                daysToAdd = 7;
                                break;
                            case DayOfWeek.Tuesday:
                                daysToAdd = 6;
                                break;
                            case DayOfWeek.Wednesday:
                                daysToAdd = 5;
                                break;
                            case DayOfWeek.Thursday:
                                daysToAdd = 4;
                                break;
                            case DayOfWeek.Friday:
                                daysToAdd = 3;
                                break;
                            case DayOfWeek.Saturday:
                                daysToAdd = 2;
                                break;
                        }
                        maxDate = DateTime.Now.AddDays(daysToAdd);
                    }
                    else if (mode == "month-view")
                    {
                        // The month view ends at midnight on the first day of next month.
                        // AddMonths moves one month on, and the next step drops the day and the
                        // time.
                        maxDate = DateTime.Now.AddMonths(1);
                        maxDate = new DateTime(maxDate.Year, maxDate.Month, 1);
                    }
                    // The comparison is strict, so a reminder dated exactly at the bound is left
                    // out. Results are sorted oldest first.
                    return reminders.Where(ro => ro.Remi_Date < maxDate).OrderBy(ro => ro.Remi_Date).ToList();

                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetHomeReminders", true);
                return new List<ReminderVM>();
            }
        }

        /// <summary>
        /// Sets the completion state and audit fields. Not completed is stored as null rather than
        /// false, because GetHomeReminders counts only a null Remi_Completed as open. An unknown id
        /// makes the first assignment throw, which is logged.
        /// </summary>
        public static void CompleteReminder(string id, bool completed, string pratID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Reminder currentReminder = context.Reminder.Where(ro => ro.Remi_ID == id).FirstOrDefault();
                    currentReminder.Remi_UpdatedBy = pratID;
                    currentReminder.Remi_UpdatedDate = DateTime.Now;
                    if (completed)
                        currentReminder.Remi_Completed = true;
                    else
                        currentReminder.Remi_Completed = null;
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                PodosatLogManager.LogManager.ParseError(ex, "CompleteReminder", true);
            }
        }
        /// <summary>
        /// Upsert keyed on Remi_ID. A new reminder is built from chosen fields plus the patient,
        /// the creator and the current time, so other fields on reminderObj are dropped. An
        /// existing one gets date, message, practitioner and audit fields, and keeps its patient.
        /// </summary>
        public static void AddReminderToPatient(Reminder reminderObj, string patientID, string userID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Reminder dbReminder = context.Reminder.Where(ro => ro.Remi_ID == reminderObj.Remi_ID).FirstOrDefault();
                    if (dbReminder == null)
                        context.Reminder.Add(new Reminder
                        {
                            Remi_CreatedBy = userID,
                            Remi_CreatedDate = DateTime.Now,
                            Remi_Date = reminderObj.Remi_Date,
                            Remi_ID = reminderObj.Remi_ID,
                            Remi_Message = reminderObj.Remi_Message,
                            Remi_PatientID = patientID,
                            Remi_PractitionerID = reminderObj.Remi_PractitionerID
                        });
                    else
                    {
                        dbReminder.Remi_UpdatedBy = userID;
                        dbReminder.Remi_UpdatedDate = DateTime.Now;
                        dbReminder.Remi_Date = reminderObj.Remi_Date;
                        dbReminder.Remi_Message = reminderObj.Remi_Message;
                        dbReminder.Remi_PractitionerID = reminderObj.Remi_PractitionerID;
                    }
                    context.SaveChanges();

                }
            }
            catch (Exception ex)
            {
                ex.ParseError("AddReminderToPatient", true);
            }
        }
        /// <summary>
        /// The filter is wrapped in % on both sides and compared against the first name, the last
        /// name, "last first" and "first last". A filter such as "b a" therefore finds a patient
        /// whose first name ends in b and whose last name starts with a. The result is an empty
        /// list on error.
        /// </summary>
        public static List<CustomClasses.PatientVM> GetPatientsByFilter(string filter)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    string sql = "SELECT Pati_FirstName, Pati_LastName, Pati_ID, Pati_BirthDate FROM Patient WHERE Pati_Deleted IS NULL AND (Pati_FirstName LIKE @filter OR Pati_LastName LIKE @filter OR Pati_LastName + ' ' + Pati_FirstName LIKE @filter OR Pati_FirstName + ' ' + Pati_LastName LIKE @filter) ORDER BY Pati_LastName, Pati_FirstName";
                    return context.Database.SqlQuery<PatientVM>(sql, new SqlParameter("@filter", "%" + filter + "%")).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPatientsByfilter", true);
                return new List<PatientVM>();
            }
        }
        /// <summary>
        /// Hard delete: the reminder row is removed rather than flagged, unlike DeleteEvent. An
        /// unknown id does nothing.
        /// </summary>
        public static void DeleteReminder(string remi_ID, string prac_ID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Reminder reminder = context.Reminder.Where(ro => ro.Remi_ID == remi_ID).FirstOrDefault();
                    if (reminder != null)
                    {
                        context.Reminder.Remove(reminder);
                        context.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("DeleteReminder", true);
            }
        }
        /// <summary>
        /// Returns the event with this id, flagged or not; null on error.
        /// </summary>
        public static PatientEvents GetEventByID(string eventID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.PatientEvents.Where(ro => ro.Event_ID == eventID).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetEventByID", true);
                return null;
            }
        }
        /// <summary>
        /// Soft delete with audit fields set. An unknown id does nothing.
        /// </summary>
        public static void DeleteEvent(string eventID, string pracID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    PatientEvents result = context.PatientEvents.Where(ro => ro.Event_ID == eventID).FirstOrDefault();
                    if (result != null)
                    {
                        result.Event_UpdatedBy = pracID;
                        result.Event_UpdatedDate = DateTime.Now;
                        result.Event_Deleted = true;
                        context.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetEventByID", true);
            }
        }

        public static VPrescriber GetPrescriberByID(string prescriberID)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.VPrescriber.Where(ro => ro.Pres_ID == prescriberID).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the agency's pathologies that are not flagged deleted, sorted by name; empty
        /// list on error.
        /// </summary>
        public static List<Pathology> GetPathologies(string agencyID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Pathology.Where(ro => ro.Path_Deleted == null && ro.Path_AgencyID == agencyID).OrderBy(ro => ro.Path_Name).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPathologies", true);
                return new List<Pathology>();
            }
        }
        /// <summary>
        /// Uses two round trips: the link table gives the ids, then Contains becomes a SQL IN list.
        /// A patient with no links gets an empty list. Path_Deleted is not checked, so flagged
        /// pathologies still linked to the patient are returned.
        /// </summary>
        public static List<Pathology> GetPathologiesOfPatient(string patientID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    List<string> pathologyIds = context.Patient_Pathology.Where(ro => ro.Papa_PatientID == patientID).Select(ro => ro.Papa_PathologyID).ToList();
                    return context.Pathology.Where(ro => pathologyIds.Contains(ro.Path_ID)).OrderBy(ro => ro.Path_Name).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPathologies", true);
                return new List<Pathology>();
            }
        }
        public static Pathology GetPathologyByID(string pathologyID)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.Pathology.Where(ro => ro.Path_ID == pathologyID).FirstOrDefault();
            }
        }

        /// <summary>
        /// Copies the name and the Path_R, Path_G and Path_B values, stamping the updater with the
        /// current time. Returns false when the id matches no row or an error occurs.
        /// </summary>
        public static bool UpdatePathology(Pathology currentPathology, string pracID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Pathology onlinePathology = context.Pathology.Where(ro => ro.Path_ID == currentPathology.Path_ID).FirstOrDefault();
                    if (onlinePathology != null)
                    {
                        onlinePathology.Path_UpdatedBy = pracID;
                        onlinePathology.Path_UpdatedDate = DateTime.Now;
                        onlinePathology.Path_Name = currentPathology.Path_Name;
                        onlinePathology.Path_R = currentPathology.Path_R;
                        onlinePathology.Path_G = currentPathology.Path_G;
                        onlinePathology.Path_B = currentPathology.Path_B;
                        context.SaveChanges();
                        return true;
                    }
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("UpdatePathology", true);
                return false;
            }
        }
        /// <summary>
        /// A new GUID replaces whatever id the caller set, so the caller's object carries the
        /// stored id after the call.
        /// </summary>
        public static bool InsertPathology(Pathology currentPathology)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    currentPathology.Path_ID = Guid.NewGuid().ToString();
                    context.Pathology.Add(currentPathology);
                    context.SaveChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertPathology", true);
                return false;
            }
        }
        public static void AddRemovePathology(string patientID, string pathologyID)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("AddRemovePathology", true);
            }
        }
        /// <summary>
        /// Refuses while any patient is still linked, returning the localized
        /// "cannot-delete-pathology" text. Otherwise it flags the row and returns "success"; on
        /// error it returns "error". Callers must compare against "success". The audit values come
        /// from the given object, not from the current time.
        /// </summary>
        public static string DeletePathology(Pathology currentPathology, string language)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    if (context.Patient_Pathology.Any(ro => ro.Papa_PathologyID == currentPathology.Path_ID))
                    {
                        return GetCaptionByFamilyAndCode(language, "message", "cannot-delete-pathology");
                    }
                    Pathology toDel = context.Pathology.Where(ro => ro.Path_ID == currentPathology.Path_ID).FirstOrDefault();
                    toDel.Path_UpdatedBy = currentPathology.Path_UpdatedBy;
                    toDel.Path_UpdatedDate = currentPathology.Path_UpdatedDate;
                    toDel.Path_Deleted = true;
                    context.SaveChanges();
                    return "success";
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("DeletePathology", true);
                return "error";
            }
        }

        /// <summary>
        /// Replace-all: every link of the patient is deleted, then one link is added per id in the
        /// list. An empty list clears all links, and an id listed twice yields two links.
        /// </summary>
        public static void AssociatePathologies(string patientID, List<string> pathologies)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {

                    // The DELETE runs as soon as ExecuteSqlCommand is called, while the new links
                    // reach the database only at SaveChanges below.
                    context.Database.ExecuteSqlCommand("DELETE FROM Patient_Pathology WHERE Papa_PatientID = {0}", patientID);
                    foreach (string pathology in pathologies)
                    {
                        context.Patient_Pathology.Add(new Patient_Pathology
                        {
                            Papa_ID = Guid.NewGuid().ToString(),
                            Papa_PatientID = patientID,
                            Papa_PathologyID = pathology
                        });
                    }
                    context.SaveChanges();

                }
            }
            catch (Exception ex)
            {
                ex.ParseError("AssociatePathologies", true);
            }
        }

        /// <summary>
        /// Syncs the patient's reminders with the list. For example, stored {A, B} and incoming {B,
        /// C}: C is added under this patient, B gets the incoming message, date and updater, and A
        /// is flagged deleted by pratID. Only reminders not already flagged deleted are compared.
        /// </summary>
        public static void AssociateReminders(string patientID, List<Reminder> reminders, string pratID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    List<Reminder> existingReminders = context.Reminder.Where(ro => ro.Remi_PatientID == patientID && ro.Remi_Deleted == null).ToList();
                    foreach (Reminder item in reminders)
                    {
                        Reminder reminder = existingReminders.FirstOrDefault(ro => ro.Remi_ID == item.Remi_ID);
                        if (reminder == null)
                        {
                            item.Remi_PatientID = patientID;
                            context.Reminder.Add(item);
                        }
                        else
                        {
                            reminder.Remi_UpdatedBy = item.Remi_UpdatedBy;
                            reminder.Remi_UpdatedDate = DateTime.Now;
                            reminder.Remi_Message = item.Remi_Message;
                            reminder.Remi_Date = item.Remi_Date;
                        }
                    }
                    // The first save writes the adds and updates. The deletion pass then flags
                    // stored reminders whose id is not in the incoming list, and the second save
                    // writes those flags. A failure in the second save leaves the first already
                    // applied.
                    context.SaveChanges();
                    foreach (Reminder item in existingReminders)
                    {
                        if (!reminders.Any(ro => ro.Remi_ID == item.Remi_ID))
                        {
                            item.Remi_Deleted = true;
                            item.Remi_UpdatedDate = DateTime.Now;
                            item.Remi_UpdatedBy = pratID;
                        }
                    }
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("AssociateReminders", true);
            }
        }

        /// <summary>
        /// Upsert keyed on Remi_ID. The update copies the deleted flag and UpdatedDate from the
        /// given object, so the same call can flag a reminder, restore it or move it to another
        /// patient.
        /// </summary>
        public static void InsertOrUpdateReminder(Reminder reminder)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Reminder current = context.Reminder.Where(ro => ro.Remi_ID == reminder.Remi_ID).FirstOrDefault();
                    if (current == null)
                    {
                        context.Reminder.Add(reminder);
                        context.SaveChanges();
                    }
                    else
                    {
                        current.Remi_Date = reminder.Remi_Date;
                        current.Remi_Message = reminder.Remi_Message;
                        current.Remi_PatientID = reminder.Remi_PatientID;
                        current.Remi_PractitionerID = reminder.Remi_PractitionerID;
                        current.Remi_UpdatedBy = reminder.Remi_UpdatedBy;
                        current.Remi_UpdatedDate = reminder.Remi_UpdatedDate;
                        current.Remi_Deleted = reminder.Remi_Deleted;
                        context.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertOrUpdateReminder", true);
            }
        }

        /// <summary>
        /// Replace-all, like AssociatePathologies. Each prescriber's Pres_Title becomes the link
        /// type, so items titled "sentby" are what GetMailBarOfPatient and ReturnBySender later
        /// find.
        /// </summary>
        public static void AssociatePrescribers(string patientID, List<VPrescriber> prescribers)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    context.Database.ExecuteSqlCommand("DELETE FROM Patient_Prescriber WHERE Papr_PatientID = {0}", patientID);
                    foreach (VPrescriber p in prescribers)
                    {
                        context.Patient_Prescriber.Add(new Patient_Prescriber
                        {
                            Papr_ID = Guid.NewGuid().ToString(),
                            Papr_PatientID = patientID,
                            Papr_PrescriberID = p.Pres_ID,
                            Papr_Type = p.Pres_Title
                        });
                    }
                    context.SaveChanges();

                }
            }
            catch (Exception ex)
            {
                ex.ParseError("AssociateReminders", true);
            }
        }

        /// <summary>
        /// Uses the same sync pattern as AssociateReminders. Incoming events whose id is unknown
        /// are added under this patient, known ones get their fields and audit values from the
        /// incoming item, and stored events absent from the list are flagged deleted by pracID at
        /// the current time.
        /// </summary>
        public static void AssociateEvents(string patientID, List<PatientEvents> events, string pracID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    List<PatientEvents> existing = context.PatientEvents.Where(ro => ro.Event_Deleted == null && ro.Event_PatientID == patientID).ToList();
                    foreach (PatientEvents item in events)
                    {
                        PatientEvents e = existing.FirstOrDefault(ro => ro.Event_ID == item.Event_ID);
                        if (e == null)
                        {
                            item.Event_PatientID = patientID;
                            context.PatientEvents.Add(item);
                        }
                        else
                        {
                            e.Event_UpdatedBy = item.Event_UpdatedBy;
                            e.Event_UpdatedDate = item.Event_UpdatedDate;
                            e.Event_Date = item.Event_Date;
                            e.Event_Event = item.Event_Event;
                            e.Event_Info = item.Event_Info;
                            e.Event_Type = item.Event_Type;
                        }
                    }
                    context.SaveChanges();
                    foreach (PatientEvents item in existing)
                    {
                        if (!events.Any(ro => ro.Event_ID == item.Event_ID))
                        {
                            item.Event_Deleted = true;
                            item.Event_UpdatedDate = DateTime.Now;
                            item.Event_UpdatedBy = pracID;
                        }
                    }
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("AssociateReminders", true);
            }
        }
        /// <summary>
        /// A duplicate is a non-deleted patient with the same first and last name, ignoring case,
        /// and the same birth date. When editing, the patient itself is excluded. The result is the
        /// localized "patient-exists" text, "success#" followed by the new id on insert, "success"
        /// on update, or "error". A null birth date makes .Value throw, which gives "error".
        /// </summary>
        public static string SavePatient(Patient currentPatient, string currentLanguage, bool newPatient)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    if (newPatient)
                    {
                        bool duplicated = context.Patient.Any(ro => ro.Pati_Deleted == null && ro.Pati_FirstName.ToLower() == currentPatient.Pati_FirstName.ToLower() && ro.Pati_LastName.ToLower() == currentPatient.Pati_LastName.ToLower() && ro.Pati_BirthDate.Value == currentPatient.Pati_BirthDate.Value);
                        if (duplicated)
                        {
                            return GetCaptionByFamilyAndCode(currentLanguage, "message", "patient-exists");
                        }
                        // The id and FullName ("Last First") are set only after the duplicate
                        // check passes, so a rejected patient is left unchanged.
                        currentPatient.Pati_ID = Guid.NewGuid().ToString();
                        currentPatient.Pati_FullName = currentPatient.Pati_LastName + " " + currentPatient.Pati_FirstName;
                        context.Patient.Add(currentPatient);
                        context.SaveChanges();
                        return "success#" + currentPatient.Pati_ID;
                    }
                    else
                    {
                        bool duplicated = context.Patient.Any(ro => ro.Pati_ID != currentPatient.Pati_ID && ro.Pati_Deleted == null && ro.Pati_FirstName.ToLower() == currentPatient.Pati_FirstName.ToLower() && ro.Pati_LastName.ToLower() == currentPatient.Pati_LastName.ToLower() && ro.Pati_BirthDate.Value == currentPatient.Pati_BirthDate.Value);
                        if (duplicated)
                        {
                            return GetCaptionByFamilyAndCode(currentLanguage, "message", "patient-exists");
                        }
                        Patient dbPatient = context.Patient.Where(ro => ro.Pati_ID == currentPatient.Pati_ID).FirstOrDefault();
                        dbPatient.Pati_Address = currentPatient.Pati_Address;
                        dbPatient.Pati_AgencyID = currentPatient.Pati_AgencyID;
                        dbPatient.Pati_Alimentation = currentPatient.Pati_Alimentation;
                        dbPatient.Pati_AnamnesisMemo = currentPatient.Pati_AnamnesisMemo;
                        // On update the birth date is cut to its date part; the insert path stores
                        // it as given.
                        dbPatient.Pati_BirthDate = currentPatient.Pati_BirthDate.Value.Date;
                        dbPatient.Pati_BirthName = currentPatient.Pati_BirthName;
                        dbPatient.Pati_CityID = currentPatient.Pati_CityID;
                        dbPatient.Pati_CityID = currentPatient.Pati_CityID;
                        dbPatient.Pati_Contrindications = currentPatient.Pati_Contrindications;
                        dbPatient.Pati_FamilialCadre = currentPatient.Pati_FamilialCadre;
                        dbPatient.Pati_FirstName = currentPatient.Pati_FirstName;
                        dbPatient.Pati_FirstNameIfDiff = currentPatient.Pati_FirstNameIfDiff;
                        dbPatient.Pati_FootSize = currentPatient.Pati_FootSize;
                        dbPatient.Pati_FullName = currentPatient.Pati_LastName + " " + currentPatient.Pati_FirstName;
                        dbPatient.Pati_Gender = currentPatient.Pati_Gender;
                        dbPatient.Pati_HeadQuarterID = currentPatient.Pati_HeadQuarterID;
                        dbPatient.Pati_Height = currentPatient.Pati_Height;
                        dbPatient.Pati_Hobbies = currentPatient.Pati_Hobbies;
                        dbPatient.Pati_IMC = currentPatient.Pati_IMC;
                        dbPatient.Pati_LastName = currentPatient.Pati_LastName;
                        dbPatient.Pati_LastNameIfDiff = currentPatient.Pati_LastNameIfDiff;
                        dbPatient.Pati_LifeLine = currentPatient.Pati_LifeLine;
                        dbPatient.Pati_MailAddress = currentPatient.Pati_MailAddress;
                        dbPatient.Pati_CountryCode = currentPatient.Pati_CountryCode;
                        dbPatient.Pati_Memo = currentPatient.Pati_Memo;
                        dbPatient.Pati_MobileNumber = currentPatient.Pati_MobileNumber;
                        dbPatient.Pati_OfficeNumber = currentPatient.Pati_OfficeNumber;
                        dbPatient.Pati_PhoneNumber = currentPatient.Pati_PhoneNumber;
                        dbPatient.Pati_PhysicalActivitys = currentPatient.Pati_PhysicalActivitys;
                        dbPatient.Pati_PostCode = currentPatient.Pati_PostCode;
                        dbPatient.Pati_PracticionerID = currentPatient.Pati_PracticionerID;
                        dbPatient.Pati_Precautions = currentPatient.Pati_Precautions;
                        dbPatient.Pati_PrescriberID = currentPatient.Pati_PrescriberID;
                        dbPatient.Pati_Profession = currentPatient.Pati_Profession;
                        dbPatient.Pati_ProfessionelCadre = currentPatient.Pati_ProfessionelCadre;
                        dbPatient.Pati_RedFlags = currentPatient.Pati_RedFlags;
                        dbPatient.Pati_Remark = currentPatient.Pati_Remark;
                        dbPatient.Pati_RemindNote = currentPatient.Pati_RemindNote;
                        dbPatient.Pati_SecurityNumber = currentPatient.Pati_SecurityNumber;
                        dbPatient.Pati_Sleeping = currentPatient.Pati_Sleeping;
                        dbPatient.Pati_Sport1 = currentPatient.Pati_Sport1;
                        dbPatient.Pati_Sport2 = currentPatient.Pati_Sport2;
                        dbPatient.Pati_Synchronised = currentPatient.Pati_Synchronised;
                        dbPatient.Pati_Title = currentPatient.Pati_Title;
                        dbPatient.Pati_UpdatedBy = currentPatient.Pati_UpdatedBy;
                        dbPatient.Pati_UpdatedDate = currentPatient.Pati_UpdatedDate;
                        dbPatient.Pati_Weight = currentPatient.Pati_Weight;
                        context.SaveChanges();
                        return "success";
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("SavePatient (" + currentPatient.Pati_FirstName + " " + currentPatient.Pati_LastName + ")", true);
                // On a failed insert the generated id is cleared, so the caller does not keep an
                // id that has no row.
                if (newPatient)
                    currentPatient.Pati_ID = null;
                return "error";
            }
        }
        /// <summary>
        /// Returns the patient with readable labels: each caption join reads the language column,
        /// city, practitioner and prescriber come by left joins, and absent codes give null labels.
        /// First throws when the id matches no patient, and the catch then returns null.
        /// </summary>
        public static VPatient GetVPatientByID(string patientID, string currentLanguage)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    // SqlIdentifier leaves only letters and digits in the language, which fills
                    // every Capt_{0} column name; "FR" selects Capt_FR. The patient id itself goes
                    // as a parameter.
                    string sql = string.Format(@"SELECT p.*, c.City_Name, ccCountry.Capt_{0} AS Country, ccSport1.Capt_{0} AS Sport1, ccSport2.Capt_{0} AS Sport2, ccProfession.Capt_{0} AS Profession, ccGender.Capt_{0} AS Gender, ccTitle.Capt_{0} AS Title, prac.Prac_FullName AS Practitioner, pres.Pres_FullName AS Prescriber
FROM Patient AS p 
LEFT OUTER JOIN City AS c ON p.Pati_CityID = c.City_ID
LEFT OUTER JOIN CustomCaption as ccCountry ON p.Pati_CountryCode = ccCountry.Capt_Code AND ccCountry.Capt_Family = 'country'
LEFT OUTER JOIN CustomCaption AS ccSport1 ON p.Pati_Sport1 = ccSport1.Capt_Code AND ccSport1.Capt_Family = 'Pati_Sport' 
LEFT OUTER JOIN CustomCaption AS ccSport2 ON p.Pati_Sport2 = ccSport2.Capt_Code AND ccSport2.Capt_Family = 'Pati_Sport' 
LEFT OUTER JOIN CustomCaption AS ccProfession ON p.Pati_Profession = ccProfession.Capt_Code AND ccProfession.Capt_Family = 'Pati_Profession'
LEFT OUTER JOIN CustomCaption AS ccGender ON p.Pati_Gender = ccGender.Capt_Code AND ccGender.Capt_Family = 'Pati_Gender'
LEFT OUTER JOIN CustomCaption AS ccTitle ON p.Pati_Title = ccTitle.Capt_Code AND ccTitle.Capt_Family = 'Pati_Title'
LEFT OUTER JOIN Practitioner AS prac ON p.Pati_PracticionerID = prac.Prac_ID
LEFT OUTER JOIN Prescriber AS pres ON p.Pati_PrescriberID = pres.Pres_ID
WHERE Pati_ID = @patientID", SqlIdentifier(currentLanguage));
                    return context.Database.SqlQuery<VPatient>(sql, new SqlParameter("@patientID", patientID ?? "")).First();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("AssociateReminders", true);
                return null;
            }
        }
        public static Patient GetPatientByID(string patientID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Patient.Where(ro => ro.Pati_ID == patientID).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPatientByID", true);
                return null;
            }
        }

        /// <summary>
        /// Collects up to three addresses: the patient's, the main prescriber's and the "sentby"
        /// prescriber's. Each is used only when it is non-empty and passes
        /// UserMethods.IsMailAddress after trimming, and it is stored trimmed and lowercase.
        /// </summary>
        public static MailBarVM GetMailBarOfPatient(string pati_ID)
        {
            MailBarVM mailBar = new MailBarVM();
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Patient patient = context.Patient.Where(ro => ro.Pati_ID == pati_ID).FirstOrDefault();
                    if (!string.IsNullOrEmpty(patient.Pati_MailAddress))
                    {
                        if (UserMethods.IsMailAddress(patient.Pati_MailAddress.Trim()))
                            mailBar.PatientMail = patient.Pati_MailAddress.ToLower().Trim();
                    }
                    if (!string.IsNullOrEmpty(patient.Pati_PrescriberID))
                    {
                        // First throws when the patient's prescriber id matches no row. On any
                        // exception the catch returns the bar with whatever addresses were set
                        // before it.
                        Prescriber prescriber = context.Prescriber.Where(ro => ro.Pres_ID == patient.Pati_PrescriberID).First();
                        if (!string.IsNullOrEmpty(prescriber.Pres_MailAddress))
                        {
                            if (UserMethods.IsMailAddress(prescriber.Pres_MailAddress.Trim()))
                                mailBar.PrescriberMail = prescriber.Pres_MailAddress.Trim().ToLower();
                        }
                    }
                    // The "sentby" prescriber is reached through the link table rather than the
                    // patient row, and may differ from the main prescriber.
                    Patient_Prescriber sentBy = context.Patient_Prescriber.Where(ro => ro.Papr_PatientID == pati_ID && ro.Papr_Type == "sentby").FirstOrDefault();
                    if (sentBy != null)
                    {
                        Prescriber prescriber = context.Prescriber.Where(ro => ro.Pres_ID == sentBy.Papr_PrescriberID).FirstOrDefault();
                        if (prescriber != null)
                        {
                            if (!string.IsNullOrEmpty(prescriber.Pres_MailAddress))
                            {
                                if (UserMethods.IsMailAddress(prescriber.Pres_MailAddress.Trim()))
                                    mailBar.SentByMail = prescriber.Pres_MailAddress.Trim().ToLower();
                            }
                        }
                    }
                }
                return mailBar;
            }
            catch (Exception ex)
            {
                ex.ParseError("GetmailBarOfPatient", true);
                return mailBar;
            }
        }
        /// <summary>
        /// Tag carries each type's duration as text next to its id and label, and a captioned
        /// "none" entry goes first. A null caption leaves the list without that entry.
        /// </summary>
        public static List<CustomItem> GetAppointmentTypes(string language)
        {
            List<CustomItem> motifs = new List<CustomItem>();
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {

                    motifs = context.AppointmentType.Where(ro => ro.Apty_Deleted == null).OrderBy(ro => ro.Apty_Label).Select(ro => new CustomItem { Display = ro.Apty_Label, Value = ro.Apty_ID, Tag = ro.Apty_Duration.ToString() }).ToList();
                    CaptionVM noneCaption = ContentHelper.GetCurrentContentByFamilyAndCode(language, "display", "none");
                    motifs.Insert(0, new CustomItem("none", noneCaption.Display));
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetAppoinmentTypes", true);
            }
            return motifs;
        }

        /// <summary>
        /// Returns the appointment grid for the filter. Optional criteria are added to raw SQL,
        /// rows are numbered in start order, and the list is returned latest first. The result is
        /// an empty list on error.
        /// </summary>
        public static List<AppointmentVM> GetAppointments(Filters.AppointmentFilter filter)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    List<object> parms = new List<object>();

                    // The language passes through SqlIdentifier before it becomes part of the
                    // column names. COALESCE turns absent room or status captions into "". The
                    // inner join drops appointments whose practitioner row is absent. Rows without
                    // a duration are excluded, so the end-date computation below always has a
                    // value.
                    string sql = $@"SELECT 
                        Appo_AgencyID, 
                        Appo_ID, 
                        Appo_PatientID, 
                        Appo_StartDate,
                        Appo_Duration, 
                        Appo_Subject, 
                        Appo_Order, 
                        Prac_FullName, 
                        Pati_FullName AS Appo_FullName, 
                        Apty_Label AS Appo_Motif, 
                        COALESCE(ccRoom.Capt_{SqlIdentifier(filter.Language)}, '') AS Appo_Room, 
                        COALESCE(ccStatus.Capt_{SqlIdentifier(filter.Language)}, '') AS Appo_Status 
                        FROM Appointment 
                        LEFT OUTER JOIN AppointmentType ON Apty_ID = Appo_TypeID 
                        INNER JOIN Practitioner ON Prac_ID = Appo_PracticionnerID   
                        LEFT OUTER JOIN Patient ON Pati_ID = Appo_PatientID 
                        LEFT OUTER JOIN CustomCaption AS ccRoom ON ccRoom.Capt_Code = Appo_Room AND ccRoom.Capt_Family = 'Appo_Room' 
                        LEFT OUTER JOIN CustomCaption AS ccStatus ON ccStatus.Capt_Code = Appo_Status AND ccStatus.Capt_Family = 'Appo_Status' 
                        WHERE Appo_Deleted IS NULL AND Appo_Duration IS NOT NULL ";
                    // Each optional filter appends its clause and its parameter together, which
                    // keeps the placeholders and parms in step.
                    if (filter.StartDate.HasValue)
                    {
                        sql += " AND Appo_StartDate >= @startdate ";
                        parms.Add(new SqlParameter("startdate", filter.StartDate));
                    }
                    if (filter.EndDate.HasValue)
                    {
                        // The end bound is compared against the appointment's end (start plus
                        // duration), so an appointment that starts inside the range but runs past
                        // it is left out.
                        sql += " AND DATEADD(MINUTE, Appo_Duration, Appo_StartDate) <= @enddate ";
                        parms.Add(new SqlParameter("enddate", filter.EndDate));
                    }
                    if (!string.IsNullOrEmpty(filter.PractitionerId))
                    {
                        sql += " AND Appo_PracticionnerID = @practionerId";
                        parms.Add(new SqlParameter("practionerId", filter.PractitionerId));
                    }
                    if (!string.IsNullOrEmpty(filter.PatientId))
                    {
                        sql += " AND Appo_PatientID = @patientId";
                        parms.Add(new SqlParameter("patientId", filter.PatientId));
                    }
                    if (filter.AffichageIds != null)
                    {
                        // The act ids are written into the SQL text, each quoted through
                        // EscapeSql. The clause keeps appointments with at least one ActeDetail
                        // line for one of those acts.
                        sql += " AND Appo_ID IN (SELECT Acde_AppointmentID FROM ActeDetail ad WHERE ad.Acde_ActeID IN (" + string.Join(",", filter.AffichageIds.Select(x => "'" + EscapeSql(x) + "'")) + "))";
                    }
                    sql += " ORDER BY Appo_StartDate";
                    List<AppointmentVM> result = context.Database.SqlQuery<AppointmentVM>(sql, parms.ToArray()).ToList();
                    // Rows arrive sorted by start, so Appo_Order and LabelId become 1, 2, 3 and so
                    // on in start order. StatusId is fixed at 1, and Notes joins the patient,
                    // practitioner and motif. The final sort reverses that order, putting the
                    // latest appointment first.
                    result.ForEach(ro =>
                    {

                        ro.Appo_Order = result.IndexOf(ro) + 1;
                        ro.LabelId = result.IndexOf(ro) + 1;
                        ro.Appo_EndDate = ro.Appo_StartDate.Value.AddMinutes(ro.Appo_Duration.Value);
                        ro.StatusId = 1;
                        ro.Notes = $"{ro.Appo_FullName} - {ro.Prac_FullName} - {ro.Appo_Motif}";
                    });
                    return result.OrderByDescending(ro => ro.Appo_Order).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("AssociateReminders", true);
                return new List<AppointmentVM>();
            }
        }

        /// <summary>
        /// Returns the appointment with this id, flagged or not; null on error.
        /// </summary>
        public static Appointment GetAppointmentByID(string appo_ID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Appointment.Where(ro => ro.Appo_ID == appo_ID).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetSingleAppointment", true);
                return null;
            }

        }

        /// <summary>
        /// Reads the same id from the appointment view; null on error.
        /// </summary>
        public static VAppointment GetVAppointmentByID(string appo_ID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.VAppointment.Where(ro => ro.Appo_ID == appo_ID).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetSingleAppointment", true);
                return null;
            }

        }

        /// <summary>
        /// Upsert keyed on Appo_ID, with no overlap check, unlike InsertAppointment. An unknown id
        /// adds the object whole. Otherwise nine fields are copied and UpdatedDate is set to now,
        /// while Appo_Order is kept as stored. The result is "success" or "error".
        /// </summary>
        public static string SaveAppointment(Appointment currentAppointment, string language)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Appointment online = context.Appointment.Where(ro => ro.Appo_ID == currentAppointment.Appo_ID).FirstOrDefault();
                    if (online == null)
                    {
                        context.Appointment.Add(currentAppointment);
                        context.SaveChanges();
                        return "success";
                    }
                    else
                    {
                        online.Appo_Duration = currentAppointment.Appo_Duration;
                        online.Appo_PatientID = currentAppointment.Appo_PatientID;
                        online.Appo_PracticionnerID = currentAppointment.Appo_PracticionnerID;
                        online.Appo_Room = currentAppointment.Appo_Room;
                        online.Appo_StartDate = currentAppointment.Appo_StartDate;
                        online.Appo_Status = currentAppointment.Appo_Status;
                        online.Appo_Subject = currentAppointment.Appo_Subject;
                        online.Appo_TypeID = currentAppointment.Appo_TypeID;
                        online.Appo_UpdatedBy = currentAppointment.Appo_UpdatedBy;
                        online.Appo_UpdatedDate = DateTime.Now;
                        context.SaveChanges();
                        return "success";
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("SaveAppointment", true);
                return "error";
            }
        }

        /// <summary>
        /// Returns every act, flagged ones included, as id/description pairs. These are the Acte
        /// ids that GetAppointments filters on through AffichageIds.
        /// </summary>
        public static List<CustomItem> GetAffichages()
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.Acte
                        .Select(x => new CustomItem
                        { Value = x.Acte_ID, Display = x.Acte_Description })
                        .ToList();
            }
        }

        /// <summary>
        /// Copies the view-model fields onto a new entity, with CreatedBy as creator and the
        /// current time as creation date. No overlap check and no catch.
        /// </summary>
        public static void CreateAppointment(AppointmentVM model)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                var appoint = new Appointment
                {
                    Appo_PatientID = model.Appo_PatientID,
                    Appo_StartDate = model.Appo_StartDate,
                    Appo_Duration = model.Appo_Duration,
                    Appo_Subject = model.Appo_Subject,
                    Appo_Status = model.Appo_Status,
                    Appo_CreatedBy = model.CreatedBy,
                    Appo_CreatedDate = DateTime.Now,
                    Appo_AgencyID = model.Appo_AgencyID,
                    Appo_PracticionnerID = model.Appo_PractitionerId,
                    Appo_Room = model.Appo_Room,
                };
                context.Appointment.Add(appoint);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Updates from the view model, reusing its CreatedBy as the updater. An unknown id does
        /// nothing, and there is no catch.
        /// </summary>
        public static void UpdateAppointment(AppointmentVM model)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                var appoint = context.Appointment.FirstOrDefault(x => x.Appo_ID == model.Appo_ID);
                if (appoint != null)
                {
                    appoint.Appo_PatientID = model.Appo_PatientID;
                    appoint.Appo_StartDate = model.Appo_StartDate;
                    appoint.Appo_Duration = model.Appo_Duration;
                    appoint.Appo_Subject = model.Appo_Subject;
                    appoint.Appo_Status = model.Appo_Status;
                    appoint.Appo_UpdatedBy = model.CreatedBy;
                    appoint.Appo_UpdatedDate = DateTime.Now;
                    appoint.Appo_AgencyID = model.Appo_AgencyID;
                    appoint.Appo_PracticionnerID = model.Appo_PractitionerId;
                    appoint.Appo_Room = model.Appo_Room;
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Soft delete without audit fields. An unknown id does nothing.
        /// </summary>
        public static void DeleteAppointmentById(string id)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                var appoint = context.Appointment.FirstOrDefault(x => x.Appo_ID == id);
                if (appoint != null)
                {
                    appoint.Appo_Deleted = true;
                    context.SaveChanges();
                }
            }
        }


        #region PARAMETERS
        /// <summary>
        /// A parameter is identified by practitioner and name among rows that are not flagged
        /// deleted. The result is null when none exists or on error.
        /// </summary>
        public static Parameter GetParameter(string pratID, string name)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Parameter.Where(ro => ro.Param_Deleted == null && ro.Param_PractitionerID == pratID && ro.Param_Name == name).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetReminderMode", true);
                return null;
            }
        }
        /// <summary>
        /// Upsert with the same key as GetParameter. An existing parameter gets only its value and
        /// audit fields, and a new one is added whole.
        /// </summary>
        public static void InsertOrUpdateParameter(Parameter prm)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Parameter p = context.Parameter.Where(ro => ro.Param_Deleted == null && ro.Param_PractitionerID == prm.Param_PractitionerID && ro.Param_Name == prm.Param_Name).FirstOrDefault();
                    if (p == null)
                    {
                        context.Parameter.Add(prm);
                        context.SaveChanges();
                    }
                    else
                    {
                        p.Param_UpdatedBy = prm.Param_UpdatedBy;
                        p.Param_UpdatedDate = prm.Param_UpdatedDate;
                        p.Param_Value = prm.Param_Value;
                        context.SaveChanges();

                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertOrUpdateParameter", true);
            }
        }
        #endregion

        #region NOTES
        /// <summary>
        /// Upsert keyed on Note_ID. An existing note gets only its text and date.
        /// </summary>
        public static void InsertOrUpdateNote(Notes note)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Notes current = context.Notes.Where(ro => ro.Note_ID == note.Note_ID).FirstOrDefault();
                    if (current == null)
                    {
                        context.Notes.Add(note);
                        context.SaveChanges();
                    }
                    else
                    {
                        current.Note_Note = note.Note_Note;
                        current.Note_Date = note.Note_Date;
                        context.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertOrUpdateNote", true);
            }
        }

        /// <summary>
        /// Soft delete. An unknown id makes the assignment throw, which is logged.
        /// </summary>
        public static void DeleteNote(string id)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Notes note = context.Notes.Where(ro => ro.Note_ID == id).FirstOrDefault();
                    note.Note_Deleted = true;
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("DeleteNote", true);
            }
        }

        /// <summary>
        /// Returns the practitioner's notes that are not flagged deleted, newest first.
        /// </summary>
        public static List<Notes> GetNotesOfPractitioner(string pracID)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.Notes.Where(ro => ro.Note_Deleted == null && ro.Note_PractitionerID == pracID).OrderByDescending(ro => ro.Note_Date).ToList();
            }
        }

        #endregion

        #region CONSULTATIONS

        /// <summary>
        /// Builds one status row per active, non-deleted practitioner other than pratID, sorted by
        /// name. A practitioner is "busy" when one of today's non-cancelled appointments is in
        /// progress, and "available" otherwise. StatusText is assembled from captions, and the
        /// result is an empty list on error.
        /// </summary>
        public static List<TeamStatusVM> GetTeamAvailability(string pratID, string language)
        {
            List<TeamStatusVM> res = new List<TeamStatusVM>();
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    List<Practitioner> pratList = context.Practitioner.Where(ro => ro.Prac_Deleted == null && ro.Prac_Status == "active" && ro.Prac_ID != pratID).OrderBy(ro => ro.Prac_FullName).ToList();
                    foreach (Practitioner prac in pratList)
                    {
                        TeamStatusVM status = new TeamStatusVM();
                        status.Practitioner = prac.Prac_FullName;
                        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                        DateTime tomorrow = today.AddDays(1);
                        // Today's window runs from just after midnight to midnight tomorrow, and
                        // this query runs once per practitioner.
                        List<Appointment> appoList = context.Appointment.Where(ro => ro.Appo_Deleted == null &&
                        ro.Appo_PracticionnerID == prac.Prac_ID &&
                        ro.Appo_Status != "cancelled" &&
                        ro.Appo_StartDate > today &&
                        ro.Appo_StartDate < tomorrow).OrderBy(ro => ro.Appo_StartDate).ToList();
                        if (appoList.Count > 0)
                        {

                            foreach (Appointment item in appoList)
                            {
                                // An appointment in progress started before now and ends after
                                // now. It sets "busy" and a text such as the busy-until caption
                                // with 10:45, then the type and room parts each after a •. The
                                // room part appears only when a room is set and is not "none", and
                                // the loop then stops.
                                if (item.Appo_StartDate < DateTime.Now && item.Appo_StartDate.Value.AddMinutes(item.Appo_Duration.Value) > DateTime.Now)
                                {
                                    AppointmentType type = context.AppointmentType.Where(ro => ro.Apty_ID == item.Appo_TypeID).FirstOrDefault();
                                    string room = "";
                                    if (!string.IsNullOrEmpty(item.Appo_Room) && item.Appo_Room != "none")
                                    {
                                        room = GetCaptionByFamilyAndCode(language, "Appo_Room", item.Appo_Room);
                                    }
                                    status.Status = "busy";
                                    status.Practitioner = prac.Prac_FullName;
                                    status.StatusText = GetCaptionByFamilyAndCode(language, "display", "busy-until") + " " + string.Format("{0:HH:mm}", item.Appo_StartDate.Value.AddMinutes(item.Appo_Duration.Value)) + " " + (type == null ? "" : " • " + GetCaptionByFamilyAndCode(language, "display", "consultation-type") + " " + type.Apty_Label) + (!string.IsNullOrEmpty(room) ? " • " + GetCaptionByFamilyAndCode(language, "display", "room") + " " + room : "");
                                    break;
                                }
                                else
                                {
                                    // Otherwise the status is "available", with the first
                                    // appointment starting after now or the no-appointment-today
                                    // caption. This branch can run for several items before a
                                    // later in-progress one overwrites it; its text does not
                                    // depend on the item, so it is the same each time.
                                    Appointment next = appoList.FirstOrDefault(ro => ro.Appo_StartDate > DateTime.Now);
                                    status.Status = "available";
                                    status.Practitioner = prac.Prac_FullName;
                                    status.StatusText = GetCaptionByFamilyAndCode(language, "display", "available") + " " + (next != null ? " • " + GetCaptionByFamilyAndCode(language, "display", "next-consultation") + " " + string.Format("{0:HH:mm}", next.Appo_StartDate) : " • " + GetCaptionByFamilyAndCode(language, "display", "no-appointment-today"));
                                }
                            }
                        }
                        else
                        {
                            status.Status = "available";
                            status.StatusText = GetCaptionByFamilyAndCode(language, "display", "available") + " • " + GetCaptionByFamilyAndCode(language, "display", "no-appointment-today");
                        }
                        res.Add(status);
                    }
                    return res;
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetTeamStatus", true);
                return new List<TeamStatusVM>();
            }
        }

        /// <summary>
        /// Returns the practitioner's remaining appointments for today (start after now, before
        /// tomorrow) as display rows. A start at 14:05 with 30 minutes gives Time "14h05 - 14h35".
        /// The room is appended to the motif when set, and errors return the rows built so far.
        /// </summary>
        public static List<ConsultationVM> GetConsultationsToFollow(string pratID)
        {
            List<ConsultationVM> data = new List<ConsultationVM>();
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    DateTime tomorrow = today.AddDays(1);
                    List<VAppointment> appos = context.VAppointment.Where(ro => ro.Appo_StartDate > DateTime.Now && ro.Appo_StartDate < tomorrow && ro.Appo_PracticionnerID == pratID).OrderBy(ro => ro.Appo_StartDate).ToList();
                    foreach (VAppointment appo in appos)
                    {
                        ConsultationVM row = new ConsultationVM();
                        row.Time = string.Format("{0:HH}", appo.Appo_StartDate) + "h" + string.Format("{0:mm}", appo.Appo_StartDate) + " - " + string.Format("{0:HH}", appo.Appo_StartDate.Value.AddMinutes(appo.Appo_Duration.Value)) + "h" + string.Format("{0:mm}", appo.Appo_StartDate.Value.AddMinutes(appo.Appo_Duration.Value));
                        row.FirstLine = appo.Appo_Motif + (!string.IsNullOrEmpty(appo.Appo_Room) ? " - " + appo.Appo_Room : "");
                        row.SecondLine = appo.Pati_FullName + " • " + appo.PatientPhone;
                        data.Add(row);
                    }
                }

            }
            catch (Exception ex)
            {
                ex.ParseError("GetConsultationsToFollow", true);
            }
            return data;
        }

        /// <summary>
        /// Counts appointments of every practitioner starting strictly after midnight today, and
        /// those starting in yesterday's span. On failure TodaysCount is set to -1 as the error
        /// marker.
        /// </summary>
        public static DeltaStatVM GetAppointmentStat()
        {
            DeltaStatVM stat = new DeltaStatVM();
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    DateTime yesterday = today.AddDays(-1);
                    DateTime tomorrow = today.AddDays(1);
                    stat.TodaysCount = context.VAppointment.Where(ro => ro.Appo_StartDate > today && ro.Appo_StartDate < tomorrow).Count();
                    stat.YesterdaysCount = context.VAppointment.Where(ro => ro.Appo_StartDate > yesterday && ro.Appo_StartDate < today).Count();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetAppointmentStat", true);
                stat.TodaysCount = -1;
            }
            return stat;
        }

        /// <summary>
        /// Uses the same shape as GetAppointmentStat, counting patients by creation date. On
        /// failure TodaysCount is set to -1.
        /// </summary>
        public static DeltaStatVM GetPatientStat()
        {
            DeltaStatVM stat = new DeltaStatVM();
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    DateTime yesterday = today.AddDays(-1);
                    DateTime tomorrow = today.AddDays(1);
                    stat.TodaysCount = context.Patient.Where(ro => ro.Pati_CreatedDate > today && ro.Pati_CreatedDate < tomorrow).Count();
                    stat.YesterdaysCount = context.Patient.Where(ro => ro.Pati_CreatedDate > yesterday && ro.Pati_CreatedDate < today).Count();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetAppointmentStat", true);
                stat.TodaysCount = -1;
            }
            return stat;
        }

        /// <summary>
        /// Returns view appointments starting inside [start, end], filtered by practitioner, motifs
        /// and room. Errors return an empty list.
        /// </summary>
        public static List<VAppointment> GetAppointmentList(DateTime start, DateTime end, string pracID, string type, string room)
        {
            List<VAppointment> res = new List<VAppointment>();
            List<string> motifs = new List<string>();
            try
            {
                if (type.Length > 0)
                {
                    // The type is a comma-separated list of type ids with empty entries dropped,
                    // so "a,,b" gives ["a", "b"].
                    var motifList = type.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in motifList)
                    {
                        motifs.Add(item);
                    }
                }
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    // "none" disables the practitioner and room filters. Without the practitioner
                    // filter, only appointments that have a practitioner are kept; without the
                    // room filter, only rows whose room is not "none" are kept. An empty motif
                    // list keeps only appointments that have a type.
                    res = context.VAppointment.Where(ro => ro.Appo_StartDate >= start && ro.Appo_StartDate <= end && (pracID != "none" ? ro.Appo_PracticionnerID == pracID : ro.Appo_PracticionnerID != null) && (motifs.Count > 0 ? motifs.Contains(ro.Appo_TypeID) : ro.Appo_TypeID != null) && (room != "none" ? ro.RoomID == room : ro.Appo_Room != room)).ToList();
                }

            }
            catch (Exception ex)
            {
                ex.ParseError("GetAppointmentList", true);
            }
            return res;
        }

        /// <summary>
        /// Rejects the insert when the same patient or the same practitioner already has an
        /// appointment starting between 2 minutes before and 3 minutes after this start. A 10:00
        /// start blocks anything starting from 9:58 to 10:03. The result is the localized
        /// "appointment-exists" text, "success" or "error".
        /// </summary>
        public static string InsertAppointment(Appointment appo, string language)
        {
            try
            {
                DateTime start = appo.Appo_StartDate.Value.AddMinutes(-2);
                DateTime end = appo.Appo_StartDate.Value.AddMinutes(3);
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    if (context.VAppointment.Any(ro => ro.Appo_StartDate >= start && ro.Appo_StartDate <= end && (ro.Appo_PatientID == appo.Appo_PatientID || ro.Appo_PracticionnerID == appo.Appo_PracticionnerID)))
                    {
                        return GetCaptionByFamilyAndCode(language, "messages", "appointment-exists");
                    }
                    context.Appointment.Add(appo);
                    context.SaveChanges();
                    return "success";
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertAppointment", true);
                return "error";
            }
        }

        /// <summary>
        /// Uses the same conflict window as InsertAppointment but skips the appointment itself.
        /// First throws when the id matches no row, which gives "error". Appo_Order is copied here,
        /// unlike SaveAppointment.
        /// </summary>
        public static string UpdateAppointment(Appointment appo, string language)
        {
            try
            {
                DateTime start = appo.Appo_StartDate.Value.AddMinutes(-2);
                DateTime end = appo.Appo_StartDate.Value.AddMinutes(3);
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    if (context.VAppointment.Any(ro => ro.Appo_ID != appo.Appo_ID && ro.Appo_StartDate >= start && ro.Appo_StartDate <= end && (ro.Appo_PatientID == appo.Appo_PatientID || ro.Appo_PracticionnerID == appo.Appo_PracticionnerID)))
                    {
                        return GetCaptionByFamilyAndCode(language, "messages", "appointment-exists");
                    }
                    Appointment onlineAppo = context.Appointment.Where(ro => ro.Appo_ID == appo.Appo_ID).First();
                    onlineAppo.Appo_Duration = appo.Appo_Duration;
                    onlineAppo.Appo_Order = appo.Appo_Order;
                    onlineAppo.Appo_PatientID = appo.Appo_PatientID;
                    onlineAppo.Appo_PracticionnerID = appo.Appo_PracticionnerID;
                    onlineAppo.Appo_Room = appo.Appo_Room;
                    onlineAppo.Appo_StartDate = appo.Appo_StartDate;
                    onlineAppo.Appo_Status = appo.Appo_Status;
                    onlineAppo.Appo_Subject = appo.Appo_Subject;
                    onlineAppo.Appo_TypeID = appo.Appo_TypeID;
                    onlineAppo.Appo_UpdatedBy = appo.Appo_UpdatedBy;
                    onlineAppo.Appo_UpdatedDate = DateTime.Now;
                    context.SaveChanges();
                    return "success";
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("UpdateAppointment", true);
                return "error";
            }
        }


        /// <summary>
        /// Soft delete with updater and time. First throws when the id matches no row, which gives
        /// "error".
        /// </summary>
        public static string DeleteAppointment(Appointment appo, string language)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Appointment onlineAppo = context.Appointment.Where(ro => ro.Appo_ID == appo.Appo_ID).First();
                    onlineAppo.Appo_Deleted = true;
                    onlineAppo.Appo_UpdatedBy = appo.Appo_UpdatedBy;
                    onlineAppo.Appo_UpdatedDate = DateTime.Now;
                    context.SaveChanges();
                    return "success";
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("DeleteAppointment", true);
                return "error";
            }
        }
        /// <summary>
        /// Returns appointments from fromDate up to one hour after now, oldest first. Rows without
        /// a start or duration are skipped, so the .Value reads in the projection always find a
        /// value.
        /// </summary>
        public static List<ImpressionConsultationVM> GetConsultationsFrom(DateTime fromDate)
        {
            List<ImpressionConsultationVM> res = new List<ImpressionConsultationVM>();
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    DateTime toDate = DateTime.Now.AddHours(1);
                    res = context.VAppointment.Where(ro => ro.Appo_Duration != null && ro.Appo_StartDate != null && ro.Appo_StartDate >= fromDate && ro.Appo_StartDate < toDate).OrderBy(ro => ro.Appo_StartDate).Select(ro => new ImpressionConsultationVM { AppointmentID = ro.Appo_ID, PatientID = ro.Appo_PatientID, Start = ro.Appo_StartDate.Value, Duration = ro.Appo_Duration.Value, Patient = ro.Pati_FullName, BirthDate = ro.Pati_BirthDate }).ToList();
                }

            }
            catch (Exception ex)
            {
                ex.ParseError("GetConsultationsFrom", true);
            }
            return res;
        }

        /// <summary>
        /// Returns only headers not flagged deleted, unlike GetInterrogatoryHeaders below.
        /// </summary>
        public static List<InterrogatoryHeader> GetInterrogatoryFields(string agencyID)
        {
            using (Podosat7Entities context = new Podosat7Entities())
            {
                return context.InterrogatoryHeader.Where(ro => ro.Inhe_Deleted == null && ro.Inhe_AgencyID == agencyID).OrderBy(ro => ro.Inhe_Order).ToList();
            }
        }

        /// <summary>
        /// Returns the header with this id; null on error.
        /// </summary>
        public static PrescriptionHeader GetPrescriptionHeaderByID(string id)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.PrescriptionHeader.Where(ro => ro.Prhe_ID == id).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPrescriptionHeaderByID", true);
                return null;
            }
        }

        /// <summary>
        /// Adds one prescription line to the appointment under a new GUID, stamped with creator and
        /// time. Errors are logged and swallowed.
        /// </summary>
        public static void InsertPrescription(string appointmentID, string pracID, string headerID, string lineID, string posology, int quantity)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    Prescriptions pres = new Prescriptions();
                    pres.Prit_Posology = posology;
                    pres.Pres_AppointmentID = appointmentID;
                    pres.Prit_CreatedBy = pracID;
                    pres.Prit_CreatedDate = DateTime.Now;
                    pres.Pres_HeaderID = headerID;
                    pres.Prit_Quantity = quantity;
                    pres.Prit_ID = Guid.NewGuid().ToString();
                    pres.Prit_LineID = lineID;
                    ctx.Prescriptions.Add(pres);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertPrescription", true);
            }
        }

        /// <summary>
        /// Returns the header's lines in Prli_Order order; empty list on error.
        /// </summary>
        public static List<PrescriptionLine> GetPrescriptionLines(string headerID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.PrescriptionLine.Where(ro => ro.Prli_HeaderID == headerID).OrderBy(ro => ro.Prli_Order).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPrescriptionLines", true);
                return new List<PrescriptionLine>();
            }
        }

        /// <summary>
        /// Returns the agency's headers in Prhe_Order order, with no deleted filter; null rather
        /// than an empty list on error.
        /// </summary>
        public static List<PrescriptionHeader> GetPrescriptionHeaders(string agencyID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.PrescriptionHeader.Where(ro => ro.Prhe_AgencyID == agencyID).OrderBy(ro => ro.Prhe_Order).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPrescriptionHeaders", true);
                return null;
            }
        }

        /// <summary>
        /// Copies the line, posology, quantity and updater, and stamps the current time; the header
        /// and appointment stay as stored. An unknown id makes the first assignment throw, which is
        /// logged.
        /// </summary>
        public static void UpdatePrescription(Prescriptions currentPrescription)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    Prescriptions dbPrescr = ctx.Prescriptions.Where(ro => ro.Prit_ID == currentPrescription.Prit_ID).FirstOrDefault();
                    dbPrescr.Prit_LineID = currentPrescription.Prit_LineID;
                    dbPrescr.Prit_Posology = currentPrescription.Prit_Posology;
                    dbPrescr.Prit_Quantity = currentPrescription.Prit_Quantity;
                    dbPrescr.Prit_UpdatedBy = currentPrescription.Prit_UpdatedBy;
                    dbPrescr.Prit_UpdatedDate = DateTime.Now;
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetInterrogatoryByID", true);

            }
        }

        /// <summary>
        /// Hard delete. An unknown id leaves toDelete null and Remove throws, which is logged.
        /// </summary>
        public static void DeletePrescription(string id)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    Prescriptions toDelete = ctx.Prescriptions.Where(ro => ro.Prit_ID == id).FirstOrDefault();
                    ctx.Prescriptions.Remove(toDelete);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetInterrogatoryByID", true);
            }
        }

        /// <summary>
        /// Returns all prescription lines of the appointment in creation order; empty list on
        /// error.
        /// </summary>
        public static List<Prescriptions> GetPrescriptionsOfAppointment(string appo_ID)
        {
            List<Prescriptions> res = new List<Prescriptions>();
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    res = context.Prescriptions.Where(ro => ro.Pres_AppointmentID == appo_ID).OrderBy(ro => ro.Prit_CreatedDate).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPrescriptionsOfAppointment", true);
            }
            return res;
        }

        /// <summary>
        /// Returns the number of prescription lines as text; "-1" marks a failure.
        /// </summary>
        public static string GetPrescriptionCount(string appoID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Prescriptions.Where(ro => ro.Pres_AppointmentID == appoID).Count().ToString();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPrescriptionCount", true);
                return "-1";
            }
        }

        /// <summary>
        /// Copies one line onto mainAppointmentID under a new id, with pracID as creator and the
        /// current time as creation date.
        /// </summary>
        public static void ClonePrescriptionLine(Prescriptions currentPrescription, string mainAppointmentID, string pracID)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    Prescriptions pres = new Prescriptions();
                    pres.Pres_HeaderID = currentPrescription.Pres_HeaderID;
                    pres.Pres_AppointmentID = mainAppointmentID;
                    pres.Prit_CreatedBy = pracID;
                    pres.Prit_CreatedDate = DateTime.Now;
                    pres.Prit_ID = Guid.NewGuid().ToString();
                    pres.Prit_LineID = currentPrescription.Prit_LineID;
                    pres.Prit_Posology = currentPrescription.Prit_Posology;
                    pres.Prit_Quantity = currentPrescription.Prit_Quantity;
                    ctx.Prescriptions.Add(pres);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("ClonePrescriptionLine", true);

            }
        }

        /// <summary>
        /// Copies every line of appointmentID, in creation order, onto mainAppointmentID. One
        /// SaveChanges writes all copies at once, and the source lines are left in place.
        /// </summary>
        public static void ClonePrescriptions(string appointmentID, string mainAppointmentID, string pracID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    List<Prescriptions> current = context.Prescriptions.Where(ro => ro.Pres_AppointmentID == appointmentID).OrderBy(ro => ro.Prit_CreatedDate).ToList();
                    foreach (Prescriptions curr in current)
                    {
                        Prescriptions pres = new Prescriptions();
                        pres.Pres_HeaderID = curr.Pres_HeaderID;
                        pres.Pres_AppointmentID = mainAppointmentID;
                        pres.Prit_CreatedBy = pracID;
                        pres.Prit_CreatedDate = DateTime.Now;
                        pres.Prit_ID = Guid.NewGuid().ToString();
                        pres.Prit_LineID = curr.Prit_LineID;
                        pres.Prit_Posology = curr.Prit_Posology;
                        pres.Prit_Quantity = curr.Prit_Quantity;
                        context.Prescriptions.Add(pres);
                    }
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("ClonePrescriptions", true);
            }
        }

        /// <summary>
        /// Hard-deletes every prescription line of the appointment in one save.
        /// </summary>
        public static void ResetPrescription(string appo_ID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    List<Prescriptions> prescriptions = context.Prescriptions.Where(ro => ro.Pres_AppointmentID == appo_ID).ToList();
                    context.Prescriptions.RemoveRange(prescriptions);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("ResetPrescription", true);
            }
        }

        /// <summary>
        /// The join keeps only appointments with at least one prescription. Distinct collapses the
        /// repeats produced by appointments with several lines. The current appointment and flagged
        /// ones are left out, and the rest are ordered by start.
        /// </summary>
        public static List<Appointment> GetPrescriptionHistory(string patientID, string currentAppointmentID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {

                    return context.Appointment.Join(context.Prescriptions, ro => ro.Appo_ID, pres => pres.Pres_AppointmentID, (appointment, pres) => new { appointment, pres }).Where(ro => ro.appointment.Appo_Deleted == null && ro.appointment.Appo_PatientID == patientID && ro.appointment.Appo_ID != currentAppointmentID).Select(ro => ro.appointment).Distinct().OrderBy(ro => ro.Appo_StartDate).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPrescriptionHistory", true);
            }
            return new List<Appointment>();
        }

        /// <summary>
        /// Returns the header with this id; null on error.
        /// </summary>
        public static InterrogatoryHeader GetInterrogatoryHeaderByID(string id)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.InterrogatoryHeader.Where(ro => ro.Inhe_ID == id).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetInterrogatoryHeaderByID", true);
                return null;
            }
        }

        /// <summary>
        /// Returns the entry for this appointment and header, or null when there is none or on
        /// error.
        /// </summary>
        public static Interrogatory GetInterrogatory(string appointmentID, string headerID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Interrogatory.Where(ro => ro.Inter_AppointmentID == appointmentID && ro.Inter_HeaderID == headerID).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetInterrogatory", true);
                return null;
            }
        }

        /// <summary>
        /// Returns headers without checking Inhe_Deleted; null on error.
        /// </summary>
        public static List<InterrogatoryHeader> GetInterrogatoryHeaders(string agencyID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.InterrogatoryHeader.Where(ro => ro.Inhe_AgencyID == agencyID).OrderBy(ro => ro.Inhe_Order).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetInterrogatoryHeaders", true);
                return null;
            }
        }

        /// <summary>
        /// Returns the header's children in Inch_Order order; empty list on error.
        /// </summary>
        public static List<InterrogatoryChild> GetInterrogatoryChildren(string headerID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.InterrogatoryChild.Where(ro => ro.Inch_HeaderID == headerID).OrderBy(ro => ro.Inch_Order).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetInterrogatoryChildren", true);
                return new List<InterrogatoryChild>();
            }
        }

        /// <summary>
        /// Adds one entry for the appointment and header under a new GUID, with creator and
        /// creation time.
        /// </summary>
        public static void InsertInterrogatory(string appointmentID, string pracID, string headerID, string phrase)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    Interrogatory inter = new Interrogatory();
                    inter.Inter_Comment = phrase;
                    inter.Inter_AppointmentID = appointmentID;
                    inter.Inter_CreatedBy = pracID;
                    inter.Inter_HeaderID = headerID;
                    inter.Inter_CreatedDate = DateTime.Now;
                    inter.Inter_ID = Guid.NewGuid().ToString();
                    ctx.Interrogatory.Add(inter);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertInterrogatory", true);
            }
        }

        /// <summary>
        /// Returns the appointment's entries that are not flagged deleted.
        /// </summary>
        public static List<Interrogatory> GetInterrogatoriesOfAppointment(string appo_ID)
        {
            List<Interrogatory> res = new List<Interrogatory>();
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    res = context.Interrogatory.Where(ro => ro.Inter_AppointmentID == appo_ID && ro.Inter_Deleted == null).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetInterrogatoriesOfAppointment", true);
            }
            return res;
        }

        public static Interrogatory GetInterrogatoryByID(string id)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Interrogatory.Where(ro => ro.Inter_ID == id).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetInterrogatoryByID", true);
                return null;
            }
        }

        /// <summary>
        /// Hard delete. An unknown id makes Remove throw, which is logged.
        /// </summary>
        public static void DeleteInterrogatory(string id)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    Interrogatory toDelete = ctx.Interrogatory.Where(ro => ro.Inter_ID == id).FirstOrDefault();
                    ctx.Interrogatory.Remove(toDelete);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetInterrogatoryByID", true);
            }
        }

        /// <summary>
        /// Only the comment and the audit fields change. An unknown id makes the first assignment
        /// throw, which is logged.
        /// </summary>
        public static void UpdateInterrogatory(Interrogatory currentInterrogatory, string prac_ID)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    Interrogatory dbInter = ctx.Interrogatory.Where(ro => ro.Inter_ID == currentInterrogatory.Inter_ID).OrderBy(ro => ro.Inter_CreatedDate).FirstOrDefault();
                    dbInter.Inter_Comment = currentInterrogatory.Inter_Comment;
                    dbInter.Inter_UpdatedBy = prac_ID;
                    dbInter.Inter_UpdatedDate = DateTime.Now;
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetInterrogatoryByID", true);
            }
        }

        /// <summary>
        /// Returns the patient's other appointments that are not flagged deleted, oldest first.
        /// </summary>
        public static List<Appointment> GetAppointmentsOfPatient(string patientID, string currentAppointmentID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Appointment.Where(ro => ro.Appo_Deleted == null && ro.Appo_PatientID == patientID && ro.Appo_ID != currentAppointmentID).OrderBy(ro => ro.Appo_StartDate).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetAppointmentsOfPatient", true);
            }
            return new List<Appointment>();
        }

        /// <summary>
        /// Counts every entry of the appointment, flagged rows included, and returns it as text;
        /// "-1" marks a failure.
        /// </summary>
        public static string GetSymptomesCount(string appoID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Interrogatory.Where(ro => ro.Inter_AppointmentID == appoID).Count().ToString();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetSymptomesCount", true);
                return "-1";
            }
        }

        /// <summary>
        /// Copies one entry onto mainAppointmentID under a new id, with pracID as creator and the
        /// current time as creation date.
        /// </summary>
        public static void CloneInterrogatoryLine(Interrogatory currentInterrogatory, string mainAppointmentID, string pracID)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    Interrogatory inter = new Interrogatory();
                    inter.Inter_AppointmentID = mainAppointmentID;
                    inter.Inter_Comment = currentInterrogatory.Inter_Comment;
                    inter.Inter_CreatedBy = pracID;
                    inter.Inter_CreatedDate = DateTime.Now;
                    inter.Inter_HeaderID = currentInterrogatory.Inter_HeaderID;
                    inter.Inter_ID = Guid.NewGuid().ToString();
                    ctx.Interrogatory.Add(inter);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("CloneInterrogatoryLine", true);

            }
        }

        /// <summary>
        /// Copies the non-deleted entries of appointmentID, in creation order, onto
        /// mainAppointmentID in one save.
        /// </summary>
        public static void CloneInterrogatories(string appointmentID, string mainAppointmentID, string pracID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    List<Interrogatory> current = context.Interrogatory.Where(ro => ro.Inter_Deleted == null && ro.Inter_AppointmentID == appointmentID).OrderBy(ro => ro.Inter_CreatedDate).ToList();
                    foreach (Interrogatory curr in current)
                    {
                        Interrogatory inter = new Interrogatory();
                        inter.Inter_AppointmentID = mainAppointmentID;
                        inter.Inter_Comment = curr.Inter_Comment;
                        inter.Inter_CreatedBy = pracID;
                        inter.Inter_CreatedDate = DateTime.Now;
                        inter.Inter_HeaderID = curr.Inter_HeaderID;
                        inter.Inter_ID = Guid.NewGuid().ToString();
                        context.Interrogatory.Add(inter);
                    }
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("CloneInterrogatorries", true);
            }
        }

        /// <summary>
        /// Removes only the entries not flagged deleted; flagged rows stay in the table.
        /// </summary>
        public static void ResetInterrogatory(string appo_ID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    List<Interrogatory> interrogatories = context.Interrogatory.Where(ro => ro.Inter_Deleted == null && ro.Inter_AppointmentID == appo_ID).ToList();
                    context.Interrogatory.RemoveRange(interrogatories);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("CloneInterrogatorries", true);
            }
        }

        /// <summary>
        /// Maps an exam key to its examination table and remark column for the appointment.
        /// "EX_FACE_Remarques" and "EX_DOS_Remarques" both read ExaminationBody, one from the front
        /// field and one from the back. The result is "" when the appointment has no such row, when
        /// the key is unknown, or on error.
        /// </summary>
        public static string GetExamRemark(string exam, string appointmentID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    switch (exam)
                    {
                        case "EX_MARCHE_Remarques":
                            ExaminationWalking walk = context.ExaminationWalking.Where(ro => ro.Exwa_AppointmentID == appointmentID).FirstOrDefault();
                            if (walk != null)
                                return walk.Exwa_Remarques;
                            else
                                return "";
                        case "EX_CHAUSSURE_Remarques":
                            ExaminationShoe shoe = context.ExaminationShoe.Where(ro => ro.Exsh_AppointmentID == appointmentID).FirstOrDefault();
                            if (shoe != null)
                                return shoe.Exsh_Notes;
                            else
                                return "";
                        case "EX_APPAREILLAGE_Remarques":
                            ExaminationEquipment eqp = context.ExaminationEquipment.Where(ro => ro.Exeq_AppointmentID == appointmentID).FirstOrDefault();
                            if (eqp != null)
                                return eqp.Exeq_Notes;
                            else
                                return "";
                        case "EX_FACE_Remarques":
                            ExaminationBody b = context.ExaminationBody.Where(ro => ro.Exbo_AppointmentID == appointmentID).FirstOrDefault();
                            if (b != null)
                                return b.Exbo_Remarques_Front;
                            else
                                return "";
                        case "EX_DOS_Remarques":
                            ExaminationBody b2 = context.ExaminationBody.Where(ro => ro.Exbo_AppointmentID == appointmentID).FirstOrDefault();
                            if (b2 != null)
                                return b2.Exbo_Remarques_Back;
                            else
                                return "";
                        case "EX_FILAPLOMB_Remarques":
                            ExaminationPlumbLine pl = context.ExaminationPlumbLine.Where(ro => ro.Expl_AppointmentID == appointmentID).FirstOrDefault();
                            if (pl != null)
                                return pl.Expl_Remarques;
                            else
                                return "";
                        case "EX_PODOSCOPIQUE_Remarques":
                            ExaminationPodoscopic pod = context.ExaminationPodoscopic.Where(ro => ro.Expo_AppointmentID == appointmentID).FirstOrDefault();
                            if (pod != null)
                                return pod.Expo_Remarques;
                            else
                                return "";
                        case "EX_PEDICURIE_Remarques":
                            ExaminationPedicurie pedi = context.ExaminationPedicurie.Where(ro => ro.Exsp_AppointmentID == appointmentID).FirstOrDefault();
                            if (pedi != null)
                                return pedi.Exsp_Notes;
                            else
                                return "";
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetExamenRemark", true);
            }
            return "";
        }
        #endregion


        #region ACTES


        /// <summary>
        /// Returns acts not flagged deleted, sorted by description; empty list on error.
        /// </summary>
        public static List<Acte> GetActeList()
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    return ctx.Acte.Where(ro => ro.Acte_Deleted == null).OrderBy(ro => ro.Acte_Description).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetActeList", true);
                return new List<Acte>();
            }
        }

        /// <summary>
        /// Only Acte_TTC and the description are updated. An unknown id makes the first assignment
        /// throw, which is logged.
        /// </summary>
        public static void UpdateActe(Acte currentActe)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    Acte online = ctx.Acte.Where(ro => ro.Acte_ID == currentActe.Acte_ID).FirstOrDefault();
                    online.Acte_TTC = currentActe.Acte_TTC;
                    online.Acte_Description = currentActe.Acte_Description;
                    ctx.SaveChanges();

                }
            }
            catch (Exception ex)
            {
                ex.ParseError("UpdateActe", true);
            }
        }

        /// <summary>
        /// A new GUID replaces any id the caller set.
        /// </summary>
        public static void InsertActe(Acte acte)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    acte.Acte_ID = Guid.NewGuid().ToString();
                    ctx.Acte.Add(acte);
                    ctx.SaveChanges();

                }
            }
            catch (Exception ex)
            {
                ex.ParseError("UpdateActe", true);
            }
        }
        public static void InsertActeDetail(ActeDetail detail)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    // The line carries the method of the appointment's payment, when one is already saved.
                    detail.Acde_PaymentMode = LatestPaymentMethod(ctx, detail.Acde_AppointmentID);
                    ctx.ActeDetail.Add(detail);
                    ctx.SaveChanges();

                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertActeDetail", true);
            }
        }
        /// <summary>
        /// Soft delete with audit fields. An unknown id makes the first assignment throw, which is
        /// logged.
        /// </summary>
        public static void DeleteActeDetail(string id, string pracID)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    ActeDetail ad = ctx.ActeDetail.Where(ro => ro.Acde_ID == id).FirstOrDefault();
                    ad.Acde_UpdatedBy = pracID;
                    ad.Acde_UpdatedDate = DateTime.Now;
                    ad.Acde_Deleted = true;
                    ctx.SaveChanges();

                }
            }
            catch (Exception ex)
            {
                ex.ParseError("DeleteActeDetail", true);
            }
        }

        /// <summary>
        /// Returns the appointment's act lines not flagged deleted, in creation order; empty list
        /// on error.
        /// </summary>
        public static List<ActeDetail> GetActeDetails(string appo_ID)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    return ctx.ActeDetail.Where(ro => ro.Acde_Deleted == null && ro.Acde_AppointmentID == appo_ID).OrderBy(ro => ro.Acde_CreatedDate).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetActeList", true);
                return new List<ActeDetail>();
            }
        }

        /// <summary>
        /// Returns the appointment's payments in date order; null rather than an empty list on
        /// error.
        /// </summary>
        public static List<Payments> GetPaymentsOfAppointment(string appo_ID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Payments.Where(ro => ro.Paym_AppointmentID == appo_ID).OrderBy(ro => ro.Paym_Date).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetPaymentsOfAppointment", true);
                return null;
            }
        }

        /// <summary>
        /// Removes the payment and moves the appointment's act lines to the method of the latest
        /// remaining payment, or to null when none is left. Returns true, or false on any error.
        /// </summary>
        public static bool DeletePayment(string paym_ID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Payments p = context.Payments.Where(ro => ro.Paym_ID == paym_ID).FirstOrDefault();
                    // An unknown id leaves p null and Remove throws, which the catch turns into
                    // false.
                    context.Payments.Remove(p);
                    // This save must come before the recomputation: LatestPaymentMethod reads the
                    // database, and without the save the removed payment would still be found and
                    // could stay the lines' method.
                    context.SaveChanges();
                    // The act lines take back the method of the latest remaining payment, or none.
                    SetActePaymentMode(context, p.Paym_AppointmentID, LatestPaymentMethod(context, p.Paym_AppointmentID));
                    context.SaveChanges();
                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("Deletepayment", true);
                return false;
            }
        }

        /// <summary>
        /// The new payment's method is written to all act lines even when an older-inserted payment
        /// carries a later date. After an insert, the lines follow the payment just added rather
        /// than LatestPaymentMethod. The result is the same object, or null on error.
        /// </summary>
        public static Payments InsertPayment(Payments payment)
        {
            try
            {
                using (Podosat7Entities ctx = new Podosat7Entities())
                {
                    ctx.Payments.Add(payment);
                    // The added payment and the act line changes go out in the same SaveChanges.
                    SetActePaymentMode(ctx, payment.Paym_AppointmentID, payment.Paym_Method);
                    ctx.SaveChanges();
                    return payment;
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("InsertPayment", true);
                return null;
            }
        }


        /// <summary>
        /// Copies amount, method, status and check number. The act lines then take this payment's
        /// method, whether or not it is the latest. An unknown id makes the first assignment throw,
        /// which is logged.
        /// </summary>
        public static void UpdatePayment(Payments payment)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    Payments p = context.Payments.Where(ro => ro.Paym_ID == payment.Paym_ID).FirstOrDefault();
                    p.Paym_Amount = payment.Paym_Amount;
                    p.Paym_Method = payment.Paym_Method;
                    p.Paym_Status = payment.Paym_Status;
                    p.Paym_CheckNumber = payment.Paym_CheckNumber;
                    SetActePaymentMode(context, p.Paym_AppointmentID, p.Paym_Method);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("UpdatePayment", true);
            }
        }

        /// <summary>
        /// The appointment's act lines take the method of its payment: the receipt statistics read it on the lines.
        /// </summary>
        private static void SetActePaymentMode(Podosat7Entities context, string appointmentID, string method)
        {
            // Touches every act line of the appointment, flagged ones included. Only the tracked
            // entities change here; the caller's SaveChanges writes them.
            foreach (ActeDetail ad in context.ActeDetail.Where(ro => ro.Acde_AppointmentID == appointmentID))
                ad.Acde_PaymentMode = method;
        }

        /// <summary>The method of the appointment's latest payment, or none (null) when it has no payment.</summary>
        private static string LatestPaymentMethod(Podosat7Entities context, string appointmentID)
        {
            // Ordering by Paym_Date makes the newest payment win; a cash payment followed by a
            // later card payment gives the card method.
            return context.Payments.Where(ro => ro.Paym_AppointmentID == appointmentID)
                .OrderByDescending(ro => ro.Paym_Date).Select(ro => ro.Paym_Method).FirstOrDefault();
        }
        #endregion


        /// <summary>
        /// Returns the appointment's first reminder not flagged deleted; null on error.
        /// </summary>
        public static Reminder GetReminderOfAppointment(string appo_ID)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Reminder.Where(ro => ro.Remi_Deleted == null && ro.Remi_AppointmentID == appo_ID).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("getReminderOfPayment", true);
                return null;
            }
        }

        #region STATISTICS

        /// <summary>
        /// Counts patients by whole years of age and folds the counts into ten ranges for a chart.
        /// Patients without a birth date or born in the future are left out. The result is null on
        /// error.
        /// </summary>
        public static List<ChartObject> ReturnAgeStat()
        {
            try
            {
                List<KeyValuePair<int, int>> res = new List<KeyValuePair<int, int>>();
                // CONVERT style 112 writes a date as yyyymmdd digits. Subtracting the two numbers
                // and dividing by 10000 gives completed years, because a birthday not yet reached
                // this year lowers the month-day part; a difference of 399995 gives 39, not 40.
                string sql = "SELECT COUNT(*) AS Quantity, (CONVERT(int, CONVERT(char(8), GETDATE(), 112)) - CONVERT(int, CONVERT(char(8), Pati_BirthDate, 112))) / 10000 AS Display FROM Patient WHERE Pati_BirthDate IS NOT NULL AND Pati_BirthDate < GETDATE() GROUP BY (CONVERT(int, CONVERT(char(8), GETDATE(), 112)) - CONVERT(int, CONVERT(char(8), Pati_BirthDate, 112))) / 10000 ORDER BY Display";
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    List< AgeStatisticsObject> ages = context.Database.SqlQuery<AgeStatisticsObject>(sql).ToList();
                    foreach (AgeStatisticsObject age in ages)
                    {
                        // Each pair stores the patient count as Key and the age as Value, the
                        // reverse of what the names suggest.
                        res.Add(new KeyValuePair<int, int>(age.Quantity, age.Display));
                    }
                }
                List<ChartObject> result = new List<ChartObject>();
                result.Add(new ChartObject { Text = "0-10", Value = 0 });
                result.Add(new ChartObject { Text = "11-20", Value = 0 });
                result.Add(new ChartObject { Text = "21-30", Value = 0 });
                result.Add(new ChartObject { Text = "31-40", Value = 0 });
                result.Add(new ChartObject { Text = "41-50", Value = 0 });
                result.Add(new ChartObject { Text = "51-60", Value = 0 });
                result.Add(new ChartObject { Text = "61-70", Value = 0 });
                result.Add(new ChartObject { Text = "71-80", Value = 0 });
                result.Add(new ChartObject { Text = "81-90", Value = 0 });
                result.Add(new ChartObject { Text = ">91", Value = 0 });
                foreach (KeyValuePair<int, int> ageCount in res)
                {
                    // An age of 10 or less, 0 included, goes to "0-10", which thus spans eleven
                    // ages. Each later range includes its upper bound, so 90 lands in "81-90" and
                    // 91 or more in ">91".
                    if (ageCount.Value <= 10)
                        result[0].Value += ageCount.Key;
                    else if (ageCount.Value > 10 && ageCount.Value <= 20)
                        result[1].Value += ageCount.Key;
                    else if (ageCount.Value > 20 && ageCount.Value <= 30)
                        result[2].Value += ageCount.Key;
                    else if (ageCount.Value > 30 && ageCount.Value <= 40)
                        result[3].Value += ageCount.Key;
                    else if (ageCount.Value > 40 && ageCount.Value <= 50)
                        result[4].Value += ageCount.Key;
                    else if (ageCount.Value > 50 && ageCount.Value <= 60)
                        result[5].Value += ageCount.Key;
                    else if (ageCount.Value > 60 && ageCount.Value <= 70)
                        result[6].Value += ageCount.Key;
                    else if (ageCount.Value > 70 && ageCount.Value <= 80)
                        result[7].Value += ageCount.Key;
                    else if (ageCount.Value > 80 && ageCount.Value <= 90)
                        result[8].Value += ageCount.Key;
                    else if (ageCount.Value > 90)
                        result[9].Value += ageCount.Key;
                    else
                        result[11].Value += ageCount.Key;
                }
                foreach (ChartObject item in result)
                {
                    // The label joins range and count, for example "31-40 > 12".
                    item.LabelText = item.Text + " > " + item.Value.ToString();
                }
                return result;
            }
            catch (Exception ex)
            {
                ex.ParseError("ReturnAgeStat", true);
                return null;
            }
        }

        /// <summary>
        /// The CASE folds trimmed codes 'F' and 'M' into two caption codes and anything else into
        /// 'none'. Each group's label then comes from the "Statistics" family, which falls back to
        /// the code itself. The count goes to Value.
        /// </summary>
        public static List<ChartObject> ReturnGendersAsAmount(string language)
        {
            using Podosat7Entities context = new Podosat7Entities();
            List<KeyValuePair<int, string>> data = new List<KeyValuePair<int, string>>();
            string sql = "SELECT CASE TRIM(Pati_gender) WHEN 'F' THEN 'Femme' WHEN 'M' THEN 'Homme' ELSE 'none' END AS Display, COUNT(*) AS Quantity FROM Patient  WHERE Pati_Gender IS NOT null GROUP BY  CASE TRIM(Pati_gender) WHEN 'F' THEN 'Femme' WHEN 'M' THEN 'Homme' ELSE 'none' END";
            List<ChartItem> res = context.Database.SqlQuery<ChartItem>(sql).ToList();
            foreach (ChartItem item in res)
            {
                data.Add(new KeyValuePair<int, string>(item.Quantity, item.Display));
            }
            List<ChartObject> results = new List<ChartObject>();
            foreach (KeyValuePair<int, string> item in data)
            {
                results.Add(new ChartObject
                {
                    LabelText = GetCaptionByFamilyAndCode(language, "Statistics", item.Value.ToString()) + " - " + item.Key.ToString(),
                    Text = GetCaptionByFamilyAndCode(language, "Statistics", item.Value.ToString()),
                    Value = item.Key
                });
            }
            return results;
        }

        public static List<ChartObject> ReturnGendersAsPercent(string language)
        {
            List<KeyValuePair<int, string>> data = new List<KeyValuePair<int, string>>();
            using Podosat7Entities context = new Podosat7Entities();
            string sql = "SELECT CASE TRIM(Pati_gender) WHEN 'F' THEN 'Femme' WHEN 'M' THEN 'Homme' ELSE 'none' END AS Display, COUNT(*) AS Quantity FROM Patient  WHERE Pati_Gender IS NOT null GROUP BY  CASE TRIM(Pati_gender) WHEN 'F' THEN 'Femme' WHEN 'M' THEN 'Homme' ELSE 'none' END";
            List<ChartItem> res = context.Database.SqlQuery<ChartItem>(sql).ToList();
            // With two or more rows, the row at index 1 is moved to the end; [a, b, c] become [a,
            // c, b], and two rows swap.
            if (res.Count > 1)
            {
                ChartItem men = res[1];
                res.Remove(men);
                res.Add(men);
            }
            foreach (ChartItem item in res)
            {
                data.Add(new KeyValuePair<int, string>(item.Quantity, item.Display));
            }

            List<ChartObject> results = new List<ChartObject>();
            foreach (KeyValuePair<int, string> item in data)
            {
                results.Add(new ChartObject
                {
                    LabelText = GetCaptionByFamilyAndCode(language, "Statistics", item.Value.ToString()) + " - " + item.Key.ToString(),
                    Text = GetCaptionByFamilyAndCode(language, "Statistics", item.Value.ToString()),
                    Value = item.Key
                });
            }
            // Each share is count / total × 100, rounded to two places; counts 1 and 2 give 33.33
            // and 66.67. Text then gets the count appended after " - ".
            double total = results.Sum(ro => ro.Value);
            foreach (ChartObject item in results)
            {
                item.DoubleValue = Math.Round((Convert.ToDouble(item.Value) / total) * 100, 2);
                item.LabelText = item.Text + " -  % " + Math.Round(item.DoubleValue, 2).ToString();
                item.Text = item.Text + " - " + item.Value.ToString();
            }
            return results;
        }


        /// <summary>
        /// Counts appointments per motif in the view, with null motifs grouped as 'none'. Each
        /// motif is then looked up in the "Statistics" caption family, which falls back to the
        /// motif text.
        /// </summary>
        public static List<ChartObject> ReturnByMotif(string language)
        {
            using Podosat7Entities context = new Podosat7Entities();
            List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();
            string sql = "SELECT COALESCE(Appo_Motif, 'none') AS Display, COUNT(*) AS Quantity FROM VAppointment GROUP BY COALESCE(Appo_Motif, 'none') ORDER BY COALESCE(Appo_Motif, 'none')";
            List<ChartItem> data = context.Database.SqlQuery<ChartItem>(sql).ToList();
            foreach (ChartItem item in data)
            {
                pairs.Add(new KeyValuePair<int, string>(item.Quantity, item.Display));
            }
            List<ChartObject> results = new List<ChartObject>();
            foreach (KeyValuePair<int, string> item in pairs)
            {
                results.Add(new ChartObject
                {
                    LabelText = GetCaptionByFamilyAndCode(language, "Statistics", item.Value.ToString()) + " - " + item.Key.ToString(),
                    Text = GetCaptionByFamilyAndCode(language, "Statistics", item.Value.ToString()),
                    Value = item.Key
                });
            }
            return results;
        }

        /// <summary>
        /// Counts pathology links per pathology name, shown as stored without a caption lookup.
        /// Pathologies that share a name merge into one bar, and Path_Deleted is not checked.
        /// </summary>
        public static List<ChartObject> ReturnByPathology(string language)
        {
            using Podosat7Entities context = new Podosat7Entities();
            List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();
            string sql = "SELECT Path_Name AS Display, COUNT(Path_Name) AS Quantity FROM Patient INNER JOIN Patient_Pathology ON Pati_ID = Papa_PatientID INNER JOIN Pathology ON Papa_PathologyID = Path_ID GROUP BY Path_Name";
            List<ChartItem> data = context.Database.SqlQuery<ChartItem>(sql).ToList();
            foreach (ChartItem item in data)
            {
                pairs.Add(new KeyValuePair<int, string>(item.Quantity, item.Display));
            }
            List<ChartObject> results = new List<ChartObject>();
            foreach (KeyValuePair<int, string> item in pairs)
            {
                results.Add(new ChartObject
                {
                    LabelText = item.Value + " - " + item.Key.ToString(),
                    Text = item.Value,
                    Value = item.Key
                });
            }
            return results;
        }

        public static List<ChartObject> ReturnByRegion(string language)
        {
            using Podosat7Entities context = new Podosat7Entities();
            List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();
            // SUBSTRING starting at 0 with length 3 yields the first two characters, because
            // position 0 lies before the string; "75011" gives "75". Groups come largest first.
            string sql = "SELECT SUBSTRING(Pati_PostCode, 0, 3) AS Display, COUNT(*) AS Quantity FROM Patient WHERE Pati_PostCode IS NOT NULL AND Pati_PostCode <> '' GROUP BY SUBSTRING(Pati_PostCode, 0, 3) ORDER BY Quantity DESC ";
            List<ChartItem> data = context.Database.SqlQuery<ChartItem>(sql).ToList();
            int count = 0;
            foreach (ChartItem item in data)
            {
                count++;
                // The first nine groups are kept. At the tenth, it and every later group are
                // summed into one "others" entry and the loop stops; 12 groups give 9 bars plus
                // "others" made of 3. With nine groups or fewer there is no "others" entry.
                if (count < 10)
                {
                    pairs.Add(new KeyValuePair<int, string>(item.Quantity, item.Display));
                }
                else
                {
                    int others = data.GetRange(9, data.Count - 9).Sum(ro => ro.Quantity);
                    pairs.Add(new KeyValuePair<int, string>(others, GetCaptionByFamilyAndCode(language, "statistics", "others")));
                    break;
                }
            }
            List<ChartObject> results = new List<ChartObject>();
            foreach (KeyValuePair<int, string> item in pairs)
            {
                results.Add(new ChartObject
                {
                    LabelText = item.Value + " - " + item.Key.ToString(),
                    Text = item.Value,
                    Value = item.Key
                });
            }
            return results;
        }

        /// <summary>
        /// Counts "sentby" links per prescriber name, largest first, folding everything past the
        /// ninth group into "others" as ReturnByRegion does.
        /// </summary>
        public static List<ChartObject> ReturnBySender(string language)
        {
            using Podosat7Entities context = new Podosat7Entities();
            List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();
            string sql = "SELECT Pres_FullName AS Display, COUNT(*) AS Quantity FROM Patient INNER JOIN Patient_Prescriber ON Pati_ID = Papr_PatientID INNER JOIN Prescriber ON Pres_ID = Papr_PrescriberID WHERE Papr_Type = 'sentby' GROUP BY Pres_FullName ORDER BY Quantity DESC";
            List<ChartItem> data = context.Database.SqlQuery<ChartItem>(sql).ToList();
            int count = 0;
            foreach (ChartItem item in data)
            {
                count++;
                if (count < 10)
                {
                    pairs.Add(new KeyValuePair<int, string>(item.Quantity, item.Display));
                }
                else
                {
                    int others = data.GetRange(9, data.Count - 9).Sum(ro => ro.Quantity);
                    pairs.Add(new KeyValuePair<int, string>(others, GetCaptionByFamilyAndCode(language, "statistics", "others")));
                    break;
                }
            }
            List<ChartObject> results = new List<ChartObject>();
            foreach (KeyValuePair<int, string> item in pairs)
            {
                results.Add(new ChartObject
                {
                    LabelText = item.Value + " - " + item.Key.ToString(),
                    Text = item.Value,
                    Value = item.Key
                });
            }
            return results;
        }


        /// <summary>
        /// Counts appointments per practitioner name, filtered by date range, motifs and
        /// practitioners. The names go through caption lookup, which returns each name unchanged
        /// when no caption has it as code.
        /// </summary>
        public static List<ChartObject> ReturnConsultations(string language, DateTime? startDate, DateTime? endDate, List<string> practitioners, List<string> motifs)
        {
            using Podosat7Entities context = new Podosat7Entities();
            List<KeyValuePair<int, string>> data = new List<KeyValuePair<int, string>>();
            string consultation = GetCaptionByFamilyAndCode(language, "statistics", "consultations");
            string prac = GetCaptionByFamilyAndCode(language, "statistics", "by");
            StringBuilder sbPrac = new StringBuilder();
            // Builds a quoted, comma-separated list for the SQL IN clause; ids a and b give
            // 'a','b', each passed through EscapeSql first.
            if (practitioners.Count > 0)
            {
                foreach (string item in practitioners)
                {
                    if (sbPrac.Length == 0)
                        sbPrac.Append("'" + EscapeSql(item) + "'");
                    else
                        sbPrac.Append(",'" + EscapeSql(item) + "'");
                }
            }
            StringBuilder sbMotif = new StringBuilder();
            if (motifs.Count > 0)
            {
                foreach (string item in motifs)
                {
                    if (sbMotif.Length == 0)
                        sbMotif.Append("'" + EscapeSql(item) + "'");
                    else
                        sbMotif.Append(",'" + EscapeSql(item) + "'");
                }
            }


            // The date clauses carry '{0}' and '{1}' placeholders that string.Format fills below.
            // Empty lists add no clause, so every motif and practitioner counts.
            string sql = "SELECT Prac_FullName AS Display, COUNT(Prac_FullName) AS Quantity FROM VAppointment WHERE Appo_ID IS NOT NULL " +
                (startDate.HasValue ? "AND Appo_StartDate >= '{0}' " : " ") +
                (endDate.HasValue ? "AND Appo_StartDate <= '{1}' " : " ") +
                (motifs.Count > 0 ? "AND Appo_TypeID IN ( " + sbMotif + ")" : " ") +
                (practitioners.Count > 0 ? "AND Appo_PracticionnerID IN ( " + sbPrac + ")" : " ") +
                " GROUP BY Prac_FullName  ORDER BY Prac_FullName";
            // The start bound becomes midnight of its day in the sortable "s" form. The end bound
            // becomes 23:59:59 of its own day, so any time given on the last day still includes
            // that whole day.
            string realSql = string.Format(sql, startDate.HasValue ? startDate.Value.Date.ToString("s") : "", endDate.HasValue ? endDate.Value.Date.AddDays(1).AddSeconds(-1).ToString("s") : "");
            List<ChartItem> res = context.Database.SqlQuery<ChartItem>(realSql).ToList();
            List<ChartObject> results = new List<ChartObject>();
            foreach (ChartItem item in res)
            {
                data.Add(new KeyValuePair<int, string>(item.Quantity, item.Display));
            }
            foreach (KeyValuePair<int, string> item in data)
            {
                results.Add(new ChartObject
                {
                    LabelText = GetCaptionByFamilyAndCode(language, "Statistics", item.Value.ToString()) + " - " + item.Key.ToString(),
                    Text = GetCaptionByFamilyAndCode(language, "Statistics", item.Value.ToString()),
                    Value = item.Key
                });
            }
            return results;
        }


        /// <summary>
        /// Counts act lines per practitioner name from the VActeDetails view; it counts lines, not
        /// amounts. Dates use the same whole-day bounds as ReturnConsultations, and the payment
        /// mode filter matches the stored codes that SetActePaymentMode writes.
        /// </summary>
        public static List<ChartObject> ReturnRecetteStat(string language, DateTime? startDate, DateTime? endDate, List<string> practitioners, List<string> modes)
        {
            using Podosat7Entities context = new Podosat7Entities();
            List<KeyValuePair<int, string>> data = new List<KeyValuePair<int, string>>();
            StringBuilder sbPrac = new StringBuilder();
            if (practitioners.Count > 0)
            {
                foreach (string item in practitioners)
                {
                    if (sbPrac.Length == 0)
                        sbPrac.Append("'" + EscapeSql(item) + "'");
                    else
                        sbPrac.Append(",'" + EscapeSql(item) + "'");
                }
            }
            StringBuilder sbMode = new StringBuilder();
            if (modes.Count > 0)
            {
                foreach (string item in modes)
                {
                    if (sbMode.Length == 0)
                        sbMode.Append("'" + EscapeSql(item) + "'");
                    else
                        sbMode.Append(",'" + EscapeSql(item) + "'");
                }
            }

            string sql = "SELECT Prac_FullName AS Display, COUNT(Prac_FullName) AS Quantity FROM VActeDetails WHERE ID IS NOT NULL " +
                (startDate.HasValue ? "AND AppointmentDate >= '{0}' " : " ") +
                (endDate.HasValue ? "AND AppointmentDate <= '{1}' " : " ") +
                (modes.Count > 0 ? "AND AcdePaymentMode IN ( " + sbMode + ")" : " ") +
                (practitioners.Count > 0 ? "AND Appo_PracticionnerID IN ( " + sbPrac + ")" : " ") +
                " GROUP BY Prac_FullName  ORDER BY Prac_FullName";
            string realSql = string.Format(sql, startDate.HasValue ? startDate.Value.Date.ToString("s") : "", endDate.HasValue ? endDate.Value.Date.AddDays(1).AddSeconds(-1).ToString("s") : "");
            List<ChartItem> res = context.Database.SqlQuery<ChartItem>(realSql).ToList();
            List<ChartObject> results = new List<ChartObject>();
            foreach (ChartItem item in res)
            {
                data.Add(new KeyValuePair<int, string>(item.Quantity, item.Display));
            }
            foreach (KeyValuePair<int, string> item in data)
            {
                results.Add(new ChartObject
                {
                    LabelText = GetCaptionByFamilyAndCode(language, "Statistics", item.Value.ToString()) + " - " + item.Key.ToString(),
                    Text = GetCaptionByFamilyAndCode(language, "Statistics", item.Value.ToString()),
                    Value = item.Key
                });
            }
            return results;
        }

        /// <summary>
        /// Lists act lines that are not flagged deleted, with date, patient, practitioner, amount,
        /// act label and payment-mode label. The filters are the same as ReturnRecetteStat, and
        /// errors return an empty list.
        /// </summary>
        public static List<ActeListVM> ReturnRecetteList(string language, DateTime? startDate, DateTime? endDate, List<string> practitioners, List<string> modes)
        {
            List<ActeListVM> results = new List<ActeListVM>();
            try
            {
                StringBuilder sbPrac = new StringBuilder();
                if (practitioners.Count > 0)
                {
                    foreach (string item in practitioners)
                    {
                        if (sbPrac.Length == 0)
                            sbPrac.Append("'" + EscapeSql(item) + "'");
                        else
                            sbPrac.Append(",'" + EscapeSql(item) + "'");
                    }
                }
                StringBuilder sbMode = new StringBuilder();
                if (modes.Count > 0)
                {
                    foreach (string item in modes)
                    {
                        if (sbMode.Length == 0)
                            sbMode.Append("'" + EscapeSql(item) + "'");
                        else
                            sbMode.Append(",'" + EscapeSql(item) + "'");
                    }
                }
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    // The payment-mode label comes from the caption column for the language
                    // through a left join, so a line whose mode has no caption gets a null label.
                    // No ORDER BY is given, so the row order is whatever the database returns.
                    string sql = @"SELECT 
Acde_ID AS ID, 
Appo_StartDate AS AppointmentDate, 
Pati_FullName, 
Prac_FullName,  
Acde_TTC AS Amount, 
ccP.Capt_" + SqlIdentifier(language) +
                @" AS PaymentMode,
Acte_Description AS ActeLabel
FROM ActeDetail 
INNER JOIN Acte ON Acte_ID = Acde_ActeID 
INNER JOIN VAppointment ON Appo_ID = Acde_AppointmentID 
LEFT OUTER JOIN CustomCaption AS ccP ON ccP.Capt_Code = Acde_PaymentMode AND ccP.Capt_Family = 'Acde_PaymentMode'
WHERE Appo_ID IS NOT NULL AND Acde_Deleted IS NULL " +
                    (startDate.HasValue ? "AND Appo_StartDate >= '{0}' " : " ") +
                    (endDate.HasValue ? "AND Appo_StartDate <= '{1}' " : " ") +
                    (modes.Count > 0 ? "AND Acde_PaymentMode IN ( " + sbMode + ")" : " ") +
                    (practitioners.Count > 0 ? "AND Appo_PracticionnerID IN ( " + sbPrac + ")" : " ");
                    string realSql = string.Format(sql, startDate.HasValue ? startDate.Value.Date.ToString("s") : "", endDate.HasValue ? endDate.Value.Date.AddDays(1).AddSeconds(-1).ToString("s") : "");
                    results = context.Database.SqlQuery<ActeListVM>(realSql).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("ReturnRecetteList", true);
            }

            return results;
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so a value stays inside its '...' literal; "l'acte" becomes
        /// "l''acte". Null stays null, and when concatenated between quotes it yields an empty
        /// literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Keeps only letters and digits, because a column name cannot be passed as a SQL
        /// parameter. "FR" stays "FR", and "F-R;" becomes "FR", so the result can only form part of
        /// an identifier such as Capt_FR.
        /// </summary>
        private static string SqlIdentifier(string value)
        {
            return value == null ? null : new string(value.Where(char.IsLetterOrDigit).ToArray());
        }

    }
}
