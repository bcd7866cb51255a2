using P7DataCenter.Helpers;
using Xunit;

namespace PodosatTests
{
    public class DataHelpersTests
    {
        [Fact]
        public void SmtpPasswordEncryptionRoundTripsAndHidesThePlainText()
        {
            string encrypted = PasswordEncyripter.Encrypt("s3cret!");
            Assert.NotEqual("s3cret!", encrypted);
            Assert.Equal("s3cret!", PasswordEncyripter.Decrypt(encrypted));
        }

        [Fact]
        public void MailAddressRuleAcceptsValidAndRefusesMalformed()
        {
            Assert.True(UserMethods.IsMailAddress("jean.dupont@podo.fr"));
            Assert.False(UserMethods.IsMailAddress("bad@@podo.fr"));
            Assert.False(UserMethods.IsMailAddress("jean.dupont"));
        }
    }
}
