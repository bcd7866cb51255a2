using P7DataCenter.CustomClasses;
using Xunit;

namespace PodosatTests
{
    /// <summary>
    /// The patient search (NorbeTro.PatientsMain.StartSearch) calls Contains on ReverseFullName and
    /// BirthDateString of every row without null checks, so they must never be null.
    /// </summary>
    public class PatientsTests
    {
        [Fact]
        public void SearchMembersAreNeverNullForARowWithoutFirstNameOrBirthDate()
        {
            PatientVM p = new PatientVM { Pati_LastName = "Martin" };
            Assert.Equal("Martin", p.ReverseFullName);
            Assert.Equal("", p.BirthDateString);
        }
    }
}
