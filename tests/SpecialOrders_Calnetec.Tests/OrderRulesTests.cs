/*
 * Checks Utility's order helpers: the scanned script number is normalised for the chosen dispense
 * type, and replaceSMSVariables fills tokens for orders, waiting-list entries and scripts.
 * WithProfile installs a known pharmacy profile and the invariant culture for one call and
 * restores both afterwards, so values such as the pharmacy name, phone and windows are
 * predictable. The SMS tests show that only the tokens that apply to the passed object's type are
 * filled, and any others stay literal.
 */
using System;
using System.Globalization;
using System.Threading;
using PH.Common.Integration.Dispense;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    [Collection("Program settings")]
    public class OrderRulesTests
    {
        [Theory]
        [InlineData(DispenseProviderIDs.Minfos, "000123", "123")]
        [InlineData(DispenseProviderIDs.ZDispense, "X0123", "0123")]
        public void ScannedScriptNumberIsNormalisedForTheDispenseSystem(DispenseProviderIDs dispenseType, string scanned, string expected)
        {
            // Only dispenseType on the existing connection info object is changed, and finally
            // puts it back.
            DispenseProviderIDs saved = CalnetecMasterSettings.dispenseConnectionInfo.dispenseType;
            try
            {
                CalnetecMasterSettings.dispenseConnectionInfo.dispenseType = dispenseType;

                // One type strips leading zeros ("000123" gives "123"). The other drops the
                // leading letter but keeps the zeros ("X0123" gives "0123").
                Assert.Equal(expected, Utility.FixDispenseScriptNumber(scanned));
            }
            finally
            {
                CalnetecMasterSettings.dispenseConnectionInfo.dispenseType = saved;
            }
        }

        [Fact]
        public void OrderSmsFillsOrderTokensAndReplyFooter()
        {
            var order = new OrderViewModel
            {
                chemOrderID = 42, firstName = "Jane", lastName = "Doe", itemName = "Panadol",
                etaMaxDate = new DateTime(2026, 3, 5), receivedDate = new DateTime(2026, 3, 7)
            };

            string sms = WithProfile(true, () => Utility.replaceSMSVariables(
                "{FirstName} {LastName}: {ItemName} #{OrderNumber} ETA {ETA}, in {ArrivalDate} at {PharmacyName} {PhoneNumber}", order));

            // Dates come out as day and short month, such as "5 Mar". Allowing replies selects the
            // opt-out footer instead of the no-reply one.
            Assert.Equal("Jane Doe: Panadol #42 ETA 5 Mar, in 7 Mar at Main St Pharmacy 0299990000\r\n- reply STOP to opt out -", sms);
        }

        [Fact]
        public void BackorderedOrderSmsGivesUnknownEta()
        {
            // isBackorder is expected to override the ETA even though a date is set.
            var order = new OrderViewModel { chemOrderID = 1, isBackorder = true, etaMaxDate = new DateTime(2026, 3, 5) };

            string sms = WithProfile(false, () => Utility.replaceSMSVariables("ETA {ETA}", order));

            Assert.Equal("ETA Unknown/Backorder.\r\n- NO REPLY -", sms);
        }

        [Fact]
        public void WaitingListSmsFillsWindowsButNotOrderTokens()
        {
            var entry = new WaitingListOrderViewModel { firstName = "Jane", itemName = "Flu vaccine" };

            string sms = WithProfile(false, () => Utility.replaceSMSVariables(
                "{FirstName}: {ItemName} within {WaitingListWindow}/{WaitingListReminderWindow} #{OrderNumber}", entry));

            // The windows 3 and 2 come from the profile, while {OrderNumber} is left unfilled for
            // a waiting-list entry.
            Assert.Equal("Jane: Flu vaccine within 3/2 #{OrderNumber}\r\n- NO REPLY -", sms);
        }

        [Fact]
        public void ScriptSmsFillsPatientTokensOnly()
        {
            var script = new Script { firstName = "Jane", lastName = "Doe", itemName = "Panadol" };

            string sms = WithProfile(false, () => Utility.replaceSMSVariables("{FirstName} {ItemName} {WaitingListWindow}", script));

            // A Script fills patient and item tokens, but waiting-list tokens stay literal.
            Assert.Equal("Jane Panadol {WaitingListWindow}\r\n- NO REPLY -", sms);
        }

        private static string WithProfile(bool allowSMSResponse, Func<string> run)
        {
            ChemistProfile savedProfile = CalnetecMasterSettings.chemistProfile;
            CultureInfo savedCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                CalnetecMasterSettings.chemistProfile = new ChemistProfile
                {
                    chemistName = "Main St Pharmacy", phone = "0299990000", allowSMSResponse = allowSMSResponse,
                    waitingListWindow = 3, waitingListReminderWindow = 2
                };
                // The invariant culture keeps month abbreviations in English whatever the
                // machine's culture is.
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                return run();
            }
            finally
            {
                CalnetecMasterSettings.chemistProfile = savedProfile;
                Thread.CurrentThread.CurrentCulture = savedCulture;
            }
        }
    }
}
