/*
 * Static application-wide state shared by the screens: the current patient, practitioner and
 * appointments, the active language and caption list, host window references, brushes, colours,
 * and folder and external-program settings from the app config. Static field initialisers run
 * once, in textual order, when Tools is first used, so config values and the unexpected-error
 * caption are fixed from then on. DeleteItemMessage and GetCulture instead follow CurrentLanguage
 * on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AlleVo;
using P7DataCenter;
using P7DataCenter.CustomClasses;
using System.Data.SqlClient;
using System.Globalization;
using PodosatLogManager;
using System.Security;
using System.Configuration;
using System.Security.Principal;

namespace AlleVo
{
    public static class Tools
    {
        public static PatientVM CurrentPatient { get; set; }

        public static Practitioner CurrentPrat;

        /// <summary>
        /// Static initialisers below read this value once, so the unexpected-error caption stays in
        /// French even after the language changes.
        /// </summary>
        public static string CurrentLanguage = "FR";

        public static string ReminderMod { get; set; }

        /// <summary>
        /// The caption list MultiLanguageHelper reads; it has no initialiser and stays null until
        /// assigned.
        /// </summary>
        public static List<CaptionVM> CaptionList;

        public static UserControl MainWindow;

        public static Window ParentWindow;

        public static SolidColorBrush BorderInactiveBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 83, 95, 127));

        public static SolidColorBrush BorderActiveBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 117, 100, 224));

        /// <summary>
        /// Looked up from the data provider in the current language each time it is read.
        /// </summary>
        public static string DeleteItemMessage { get { return PodosatDataProvider.GetCaptionByFamilyAndCode(CurrentLanguage,"message", "wanttodelete"); } }

        /// <summary>
        /// This data-provider call runs during type initialisation, so an exception from it
        /// surfaces as a TypeInitializationException on the first use of any Tools member.
        /// </summary>
        public static object UnExpectedErrorMessage = PodosatDataProvider.GetCaptionByFamilyAndCode(CurrentLanguage, "message", "unexpected-error");

        /// <summary>
        /// Must end with a backslash, because the roots below are built by plain concatenation:
        /// "X:\Share\" gives "X:\Share\Patients\". Those initialisers depend on this one running
        /// first; a missing key leaves NetworkRoot null and PatientsRoot just "Patients\".
        /// </summary>
        public static string NetworkRoot = ConfigurationManager.AppSettings["NetworkRoot"];
        public static string BackupRestoreRoot = ConfigurationManager.AppSettings["BackupRestoreRoot"];

        //Networkroot from the app config file

        public static string PatientsRoot = NetworkRoot + "Patients\\";

        public static string AnatoolRoot = NetworkRoot + "Anatool\\";

        /// <summary>
        /// Maps the two-letter language code, in any letter case, to a culture: "ch" gives zh-CN
        /// and an unknown code gives en-US. A new CultureInfo is built on each call, and a null
        /// CurrentLanguage makes ToLower throw.
        /// </summary>
        public static System.Globalization.CultureInfo GetCulture()
        {
            switch (CurrentLanguage.ToLower())
            {
                case "fr":
                    return new System.Globalization.CultureInfo("fr-FR");
                case "en":
                    return new System.Globalization.CultureInfo("en-US");
                case "de":
                    return new System.Globalization.CultureInfo("de-DE");
                case "es":
                    return new System.Globalization.CultureInfo("es-ES");
                case "pt":
                    return new System.Globalization.CultureInfo("pt-PT");
                case "it":
                    return new System.Globalization.CultureInfo("it-IT");
                case "pl":
                    return new System.Globalization.CultureInfo("pl-PL");
                case "ch":
                    return new System.Globalization.CultureInfo("zh-CN");
                case "tr":
                    return new System.Globalization.CultureInfo("tr-TR");
                case "ja":
                    return new System.Globalization.CultureInfo("ja-JP");
                case "cs":
                    return new System.Globalization.CultureInfo("cs-CZ");
                case "nl":
                    return new System.Globalization.CultureInfo("nl-NL");
                default:
                    return new System.Globalization.CultureInfo("en-US");


            }
        }

        /// <summary>
        /// These members are used in the patient impression screen.  
        /// </summary>
        public static VPatient ImpressionSelectedPatient;
        public static VAppointment ImpressionSelectedAppointment;


        public static VAppointment CurrentAppointment;

        /// <summary>
        /// Built the same way as PatientsRoot, so it also relies on NetworkRoot's trailing
        /// backslash.
        /// </summary>
        public static string WordTemplatesRoot = NetworkRoot + @"Resources\WordTemplates\";

        public static string ProductName = "Podosat 7";
        public static string ProductVersion = "1.0.0.1";

        public static bool ShowMemo = true;

        public static bool ShowRemark = true;

        /// <summary>
        /// All 25 entries are opaque colours in #AARRGGBB form.
        /// </summary>
        public static List<string> StaticColors = new List<string> { "#FF00AAFF", "#FFFF0000", "#FFFF7400", "#FFFFB900", "#FF3E3E17", "#FFD1FF00", "#FF46FF00", "#FF00FFC5", "#FF00FFF3", "#FF00C5FF", "#FF0097FF", "#FF0051FF", "#FF4600FF", "#FF6800FF", "#FF8000FF", "#FFAE00FF", "#FFE800FF", "#FFFF00B9", "#FFFF0051", "#FF4E835F", "#FF8B8117", "#FF8B1761", "#FF8B1717", "#FFA8CF97", "#FF9C97CF" }; //Static list of colors

        /// <summary>
        /// The Sigma settings are read once at type initialisation; an absent key leaves its field
        /// null.
        /// </summary>
        public static string SigmaRoot = ConfigurationManager.AppSettings["SigmaRoot"];

        public static string SigmaExeName = ConfigurationManager.AppSettings["SigmaExeName"];

        public static string SigmaWindowName = ConfigurationManager.AppSettings["SigmaWindowName"];

        public static string SigmaClassWindowName = ConfigurationManager.AppSettings["SIGMA_Class_Window_Name"]; 

    }
}
