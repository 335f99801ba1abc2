/*
 * Checks that on/off switches read from the current user's registry default to true when their
 * value is absent, and that the first read writes "True" back. Each case saves the existing value
 * and deletes it, then reads the switch. Afterwards it restores the saved value, or deletes it
 * again, so the registry is left as it was found.
 */
using System;
using Microsoft.Win32;
using SpecialOrders_Calnetec.Models;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    [Collection("Program settings")]
    public class LocalSettingsTests
    {
        /// <summary>
        /// Each row pairs a registry value name with a getter for the matching setting, so one
        /// theory covers all three switches.
        /// </summary>
        public static readonly TheoryData<string, Func<bool>> DefaultOnSettings = new TheoryData<string, Func<bool>>
        {
            { "playAudio", () => CalnetecLocalSettings.RegistryLevel.playAudio },
            { "speedScan", () => CalnetecLocalSettings.RegistryLevel.speedScanOrder },
            { "speedScanSMS", () => CalnetecLocalSettings.RegistryLevel.speedScanSMS },
        };

        [Theory]
        [MemberData(nameof(DefaultOnSettings))]
        public void UnsetSwitchReadsTrueOnFirstReadAndIsStored(string key, Func<bool> read)
        {
            string saved = config.getRegistry(key);
            try
            {
                DeleteValue(key);

                Assert.True(read());
                Assert.Equal("True", config.getRegistry(key));
            }
            finally
            {
                // A null saved value means the value was absent before the test. Deleting it
                // restores that state instead of storing an empty value.
                if (saved == null) DeleteValue(key);
                else config.setRegistry(key, saved);
            }
        }

        private static void DeleteValue(string key)
        {
            using (RegistryKey settings = Registry.CurrentUser.OpenSubKey(@"Software\Calnetec", true))
            {
                // The subkey is opened writable. The null-conditional skips a machine where the
                // subkey does not exist, and false suppresses the error when the value is already
                // gone.
                settings?.DeleteValue(key, false);
            }
        }
    }
}
