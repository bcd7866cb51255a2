using System;
using System.IO;
using System.Text.RegularExpressions;
using Podosat7_UIUX.CustomClasses;
using Xunit;

namespace PodosatTests
{
    public class ApplicationTests
    {
        /// <summary>
        /// The README's login (admin@podosat.local / podosat7) works on the seeded database: the login screen's hash
        /// of the password is the one 02_seed.sql stores for the practitioner.
        /// </summary>
        [Fact]
        public void LoginHashOfTheReadmePasswordIsTheSeededPractitionersOne()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Podosat7.slnx")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            string seed = File.ReadAllText(Path.Combine(dir, "P7DataCenter", "sql", "02_seed.sql"));
            Match row = Regex.Match(seed, @"N'admin@podosat\.local',\s*N'admin@podosat\.local',\s*N'([0-9A-F]{32})'");
            Assert.True(row.Success, "no seeded practitioner admin@podosat.local");
            Assert.Equal(row.Groups[1].Value, EncryptHelper.CalculateMD5Hash("podosat7"));
        }
    }
}
