/*
 * Checks the waiting-list page titles and how SMS templates are filled, both of which depend on
 * shared program settings. The two SMS tests swap the global chemist profile through WithProfile.
 * That puts the profile's pharmacy name, phone number and day windows into the text, and its
 * allowSMSResponse flag chooses the reply footer.
 */
using System;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection do not run in parallel, which matters because WithProfile
    /// replaces a static profile.
    /// </summary>
    [Collection("Program settings")]
    public class WaitingListTests
    {
        const string Template = "Hi {FirstName} {LastName}, {ItemName} held {WaitingListWindow} days, reminder after {WaitingListReminderWindow}. {PharmacyName} {PhoneNumber}";

        /// <summary>
        /// An undefined enum value falls back to its number, so 9 gives "9".
        /// </summary>
        [Theory]
        [InlineData(WaitingListPage.WaitingForStock, "Waiting")]
        [InlineData(WaitingListPage.ReadyToCollect, "Allocated")]
        [InlineData((WaitingListPage)9, "9")]
        public void PatientsOnListTitleNamesThePage(WaitingListPage page, string expected)
        {
            // WaitingListOrdersViewModel.ListTitle, printed as the list's instructions line.
            Assert.Equal(expected, page.ToSentence());
        }

        [Fact]
        public void ReminderSmsFillsPatientItemAndListDays()
        {
            // WaitingListOrdersViewModel.sendSMS passes the row with the list's item name set.
            var row = new WaitingListOrderViewModel { firstName = "Ann", lastName = "Lee", itemName = "Panadol" };

            string text = WithProfile(false, () => Utility.replaceSMSVariables(Template, row));

            // Replies are off, so the footer after CRLF is "- NO REPLY -"; the 7 and 3 come from
            // the profile, not the row.
            Assert.Equal("Hi Ann Lee, Panadol held 7 days, reminder after 3. Chem 0299990000\r\n- NO REPLY -", text);
        }

        [Fact]
        public void AllocationSmsFillsListDaysAndOffersStopWhenRepliesAllowed()
        {
            // PatientAllocationSelectionViewModel sends the arrived SMS for each selected row.
            var row = new PatientAllocationListViewModel { firstName = "Ann", lastName = "Lee", itemName = "Panadol" };

            string text = WithProfile(true, () => Utility.replaceSMSVariables(Template, row));

            Assert.Equal("Hi Ann Lee, Panadol held 7 days, reminder after 3. Chem 0299990000\r\n- reply STOP to opt out -", text);
        }

        static string WithProfile(bool allowReplies, Func<string> action)
        {
            ChemistProfile saved = CalnetecMasterSettings.chemistProfile;
            CalnetecMasterSettings.chemistProfile = new ChemistProfile
            {
                chemistName = "Chem",
                phone = "0299990000",
                waitingListWindow = 7,
                waitingListReminderWindow = 3,
                allowSMSResponse = allowReplies
            };
            try
            {
                return action();
            }
            finally
            {
                // Restoring the profile in finally means a throwing action cannot leave the test
                // profile in place for later tests.
                CalnetecMasterSettings.chemistProfile = saved;
            }
        }
    }
}
