/*
 * Tells whether a whole string is one mail address by matching a fixed pattern.
 */
namespace P7DataCenter.Helpers
{
    using System.Text.RegularExpressions;

    public static class UserMethods
    {
        private static readonly Regex MailPattern = new Regex(@"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@[A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?(\.[A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?)*\.[A-Za-z]{2,}$");

        /// <summary>
        /// True for one well-formed address such as name@domain.fr.
        /// </summary>
        public static bool IsMailAddress(string address)
        {
            return !string.IsNullOrEmpty(address) && MailPattern.IsMatch(address);
        }
    }
}
