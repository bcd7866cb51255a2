/*
 * Tests two data-layer helpers: the SMTP password encrypter and the mail address rule.
 */
using P7DataCenter.Helpers;
using Xunit;

namespace PodosatTests
{
    public class DataHelpersTests
    {
        [Fact]
        public void SmtpPasswordEncryptionRoundTripsAndHidesThePlainText()
        {
            // The encrypted text must differ from the input and decrypt back to it exactly.
            string encrypted = PasswordEncrypter.Encrypt("s3cret!");
            Assert.NotEqual("s3cret!", encrypted);
            Assert.Equal("s3cret!", PasswordEncrypter.Decrypt(encrypted));
        }

        [Fact]
        public void MailAddressRuleAcceptsValidAndRefusesMalformed()
        {
            // A doubled @ and a missing domain part must both be refused.
            Assert.True(UserMethods.IsMailAddress("jean.dupont@podo.fr"));
            Assert.False(UserMethods.IsMailAddress("bad@@podo.fr"));
            Assert.False(UserMethods.IsMailAddress("jean.dupont"));
        }
    }
}
