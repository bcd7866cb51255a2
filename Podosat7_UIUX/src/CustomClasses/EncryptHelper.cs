/*
 * Hashes a string's ASCII bytes with MD5 and returns the result as uppercase hexadecimal, two
 * digits per byte; MainWindow hashes passwords with it before looking them up or storing them.
 */
using System.Security.Cryptography;
using System.Text;

namespace Podosat7_UIUX.CustomClasses
{
    public static class EncryptHelper
    {
        public static string CalculateMD5Hash(string input)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }        
    }
}
