using System;
using P7DataCenter.CustomClasses;
using Xunit;

namespace PodosatTests
{
    /// <summary>
    /// The patient search of the patients screen (NorbeTro.PatientsMain.StartSearch) matches the
    /// lowercased text against FullName, ReverseFullName and BirthDateString, without null checks.
    /// </summary>
    public class PatientsTests
    {
        [Fact]
        public void SearchMembersGiveBothNameOrdersAndTheTypedDate()
        {
            PatientVM p = new PatientVM { Pati_FirstName = "Anne", Pati_LastName = "Martin", Pati_BirthDate = new DateTime(1980, 3, 3) };
            Assert.Contains("martin an", p.FullName.ToLower());
            Assert.Contains("anne mar", p.ReverseFullName.ToLower());
            Assert.Contains("03/03/1980", p.BirthDateString);
        }

        [Fact]
        public void SearchMembersAreNeverNullForIncompleteRows()
        {
            PatientVM p = new PatientVM { Pati_LastName = "Martin" };
            Assert.Equal("Martin", p.FullName);
            Assert.Equal("Martin", p.ReverseFullName);
            Assert.Equal("", p.BirthDateString);
        }
    }
}
