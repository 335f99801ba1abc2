/*
 * Checks the Utility input validators with xUnit theories: each InlineData row is one case, passed
 * to the matching Utility method, and the returned bool is compared with the expected result.
 */
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// An unknown regType is expected to reject even plain digits, so set names must match
        /// exactly; comma decimals and punctuation also fail.
        /// </summary>
        [Theory]
        [InlineData("12.50", "decimal", true)]
        [InlineData("12,50", "decimal", false)]
        [InlineData("Ab12", "lettersAndNumbers", true)]
        [InlineData("Ab-12", "lettersAndNumbers", false)]
        [InlineData("0412", "numbers", true)]
        [InlineData("04.12", "numbers", false)]
        [InlineData("Smith", "letters", true)]
        [InlineData("Smith1", "letters", false)]
        [InlineData("123", "unknown", false)]
        public void TextBoxInputIsCheckedAgainstItsCharacterSet(string text, string regType, bool allowed)
        {
            Assert.Equal(allowed, Utility.IsTextAllowed(text, regType));
        }

        [Theory]
        [InlineData("jane@pharmacy.com.au", true)]
        [InlineData("", false)]
        [InlineData("jane.pharmacy.com.au", false)]
        [InlineData("jane@pharmacy", false)]
        [InlineData("jane doe@pharmacy.com", false)]
        public void EmailMustHaveOneAtAndADottedDomain(string email, bool valid)
        {
            Assert.Equal(valid, Utility.IsValidEmail(email));
        }

        /// <summary>
        /// Each failing case changes one rule from the valid "Abcdef1": no digit, no uppercase, no
        /// lowercase, or only six characters.
        /// </summary>
        [Theory]
        [InlineData("Abcdef1", true)]
        [InlineData("Abcdefg", false)]
        [InlineData("abcdef1", false)]
        [InlineData("ABCDEF1", false)]
        [InlineData("Abcde1", false)]
        public void PasswordNeedsDigitUpperLowerAndSevenCharacters(string password, bool valid)
        {
            Assert.Equal(valid, Utility.IsValidPasswordRequirements(password));
        }
    }
}
