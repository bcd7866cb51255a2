using Podosat7_UIUX.CustomClasses;
using Xunit;

namespace PodosatTests
{
    public class ApplicationTests
    {
        [Fact]
        public void LoginPasswordHashIsUppercaseMd5Hex()
        {
            Assert.Equal("5F4DCC3B5AA765D61D8327DEB882CF99", EncryptHelper.CalculateMD5Hash("password"));
        }
    }
}
