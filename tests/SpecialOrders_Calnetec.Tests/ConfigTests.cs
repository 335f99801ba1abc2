/*
 * Tests config's registry reads and writes and its login wipe. ReadRaw and PutBack work on the
 * registry directly under the current user's Software\Calnetec key. Each test saves the values it
 * touches and restores them in a finally block, so the machine's settings and the shared static
 * settings end as they began.
 */
using Microsoft.Win32;
using SpecialOrders_Calnetec.Models;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    public class ConfigTests
    {
        const string KeyPath = @"Software\Calnetec";

        /// <summary>
        /// Gives null when the key or the value is missing, because OpenSubKey returns null for a
        /// missing key; a value that is not a string also gives null, through the as cast.
        /// </summary>
        static string ReadRaw(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                return key?.GetValue(name) as string;
            }
        }

        /// <summary>
        /// Creates the key if it is missing. A null value deletes the entry instead, and the false
        /// argument keeps that from throwing when the entry is already absent, which is how a test
        /// restores "not present".
        /// </summary>
        static void PutBack(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                if (value == null) key.DeleteValue(name, false);
                else key.SetValue(name, value);
            }
        }

        [Fact]
        public void RegistryReadsNullForMissingKeyAndWhatWasSet()
        {
            const string name = "TTypesTestValue";
            string before = ReadRaw(name);
            try
            {
                // Deleting first makes the null assertion hold whatever an earlier run left
                // behind.
                PutBack(name, null);
                Assert.Null(config.getRegistry(name));
                config.setRegistry(name, "on");
                Assert.Equal("on", config.getRegistry(name));
            }
            finally { PutBack(name, before); }
        }

        [Theory]
        [InlineData(false, "T1")]
        [InlineData(true, "")]
        public void WipeLoginClearsTheLoginAndOnDeregisterTheTac(bool deregister, string tacAfter)
        {
            // Saves the raw TAC and both in-memory login settings so the finally block can put
            // them back.
            string tac = ReadRaw("TAC");
            string token = CalnetecLocalSettings.ApplicationLevel.validationToken;
            bool autoLogin = CalnetecLocalSettings.ApplicationLevel.autoLogin;
            try
            {
                CalnetecLocalSettings.ApplicationLevel.validationToken = "token";
                CalnetecLocalSettings.ApplicationLevel.autoLogin = true;
                CalnetecLocalSettings.RegistryLevel.TAC = "T1";

                // Both cases must clear the token and auto-login. Per the two InlineData rows,
                // only deregister=true blanks the TAC; false leaves the "T1" set just above.
                config.wipeLoginConfig(deregister);

                Assert.Equal("", CalnetecLocalSettings.ApplicationLevel.validationToken);
                Assert.False(CalnetecLocalSettings.ApplicationLevel.autoLogin);
                Assert.Equal(tacAfter, CalnetecLocalSettings.RegistryLevel.TAC);
            }
            finally
            {
                PutBack("TAC", tac);
                CalnetecLocalSettings.ApplicationLevel.validationToken = token;
                CalnetecLocalSettings.ApplicationLevel.autoLogin = autoLogin;
            }
        }
    }
}
