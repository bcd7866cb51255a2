namespace P7DataCenter.Helpers
{
    using P7DataCenter.CustomClasses;
    using PodosatLogManager;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Reads the captions of the CustomCaption table in one language (its Capt_ column) and the
    /// practitioner of a login. Families are compared case-insensitively, because callers spell
    /// them with different cases ("Statistics"/"statistics").
    /// </summary>
    public static class ContentHelper
    {
        /// <summary>
        /// Code (the Capt_ column suffix) and name of each language the captions are kept in.
        /// </summary>
        private static readonly string[][] Languages =
        {
            new[] { "FR", "Français" }, new[] { "EN", "English" }, new[] { "DE", "Deutsch" },
            new[] { "ES", "Español" }, new[] { "IT", "Italiano" }, new[] { "PT", "Português" },
            new[] { "NL", "Nederlands" }, new[] { "PL", "Polski" }, new[] { "CS", "Čeština" },
            new[] { "TR", "Türkçe" }, new[] { "JA", "日本語" }, new[] { "CH", "中文" }
        };

        public static List<CustomItem> GetDisponibleLanguages()
        {
            return Languages.Select(ro => new CustomItem(ro[0], ro[1])).ToList();
        }

        /// <summary>
        /// Every caption that is not deleted.
        /// </summary>
        public static List<CaptionVM> GetCurrentContent(string language)
        {
            try
            {
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return InLanguage(context.CustomCaption.Where(ro => ro.Capt_Deleted == null), language).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetCurrentContent", true);
                return new List<CaptionVM>();
            }
        }

        public static List<CaptionVM> GetCurrentContentByFamily(string language, string family)
        {
            try
            {
                string fam = (family ?? "").ToLower();
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return InLanguage(context.CustomCaption.Where(ro => ro.Capt_Deleted == null && ro.Capt_Family.ToLower() == fam)
                        .OrderBy(ro => ro.Capt_Order), language).ToList();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetCurrentContentByFamily", true);
                return new List<CaptionVM>();
            }
        }

        /// <summary>
        /// One caption, or null when the family has no such code.
        /// </summary>
        public static CaptionVM GetCurrentContentByFamilyAndCode(string language, string family, string code)
        {
            try
            {
                string fam = (family ?? "").ToLower();
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return InLanguage(context.CustomCaption.Where(ro => ro.Capt_Deleted == null && ro.Capt_Family.ToLower() == fam && ro.Capt_Code == code), language).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetCurrentContentByFamilyAndCode", true);
                return null;
            }
        }

        /// <summary>
        /// Same lookup; the family comes before the code, as PodosatDataProvider passes them.
        /// </summary>
        public static CaptionVM GetCurrentContentByCodeAndFamily(string language, string family, string code)
        {
            return GetCurrentContentByFamilyAndCode(language, family, code);
        }

        /// <summary>
        /// The practitioner with this mail address (any case) and this MD5 password hash, or null.
        /// The status is not checked here: the login screen tells an inactive user apart.
        /// </summary>
        public static Practitioner GetUser(string userName, string password)
        {
            try
            {
                string mail = (userName ?? "").Trim().ToLower();
                using (Podosat7Entities context = new Podosat7Entities())
                {
                    return context.Practitioner.FirstOrDefault(ro => ro.Prac_MailAddress.ToLower() == mail && ro.Prac_Password == password);
                }
            }
            catch (Exception ex)
            {
                ex.ParseError("GetUser", true);
                return null;
            }
        }

        /// <summary>
        /// Projects the rows on CaptionVM with Display read from the Capt_ column of the language;
        /// an unknown language, or an empty column of a known one, falls back to French, the default one.
        /// </summary>
        private static IQueryable<CaptionVM> InLanguage(IQueryable<CustomCaption> rows, string language)
        {
            string lang = (language ?? "").Trim().ToUpper();
            if (!Languages.Any(ro => ro[0] == lang))
                lang = "FR";
            ParameterExpression c = Expression.Parameter(typeof(CustomCaption), "c");
            Func<string, string, MemberBinding> bind = (member, column) =>
                Expression.Bind(typeof(CaptionVM).GetProperty(member), Expression.Property(c, column));
            Expression<Func<CustomCaption, CaptionVM>> select = Expression.Lambda<Func<CustomCaption, CaptionVM>>(
                Expression.MemberInit(Expression.New(typeof(CaptionVM)), bind("Family", "Capt_Family"), bind("Code", "Capt_Code"),
                    bind("Order", "Capt_Order"), Expression.Bind(typeof(CaptionVM).GetProperty("Display"),
                        Expression.Coalesce(Expression.Property(c, "Capt_" + lang), Expression.Property(c, "Capt_FR")))), c);
            return rows.Select(select);
        }
    }
}
