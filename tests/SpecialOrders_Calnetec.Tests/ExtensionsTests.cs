/*
 * Checks the program's text and date extension members. It covers the date strings on waiting-list
 * orders and SMS schedules, converting a Unix stamp to local time text, title-casing and
 * capitalising names, and parsing script dates. Culture-dependent checks run inside InCulture, so
 * the formatting and parsing are tested under a chosen thread culture rather than the machine's
 * own.
 */
using System;
using System.Globalization;
using System.Threading;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.FredClassic;
using SpecialOrders_Calnetec.Models.Requests;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    public class ExtensionsTests
    {
        /// <summary>
        /// Sets the thread's current culture to the named one for the length of test. The finally
        /// block always puts the previous culture back, so a failing assertion cannot leave a
        /// changed culture behind for later tests.
        /// </summary>
        static void InCulture(string name, Action test)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try { test(); }
            finally { Thread.CurrentThread.CurrentCulture = saved; }
        }

        [Fact]
        public void WaitingListDatesAreMySQLLiteralsInAnyCultureAndNullWhileUnset()
        {
            // The default calendar of th-TH is the Thai Buddhist one, so a culture-sensitive
            // format would print a year 543 higher. Expecting the Gregorian literal shows that the
            // formatting ignores the current culture.
            InCulture("th-TH", () =>
            {
                var order = new WaitingListOrder { allocatedDateTime = new DateTime(2024, 3, 5, 14, 30, 0) };
                Assert.Equal("2024-03-05 14:30:00", order.allocatedDateTimeString);
                // The collected time is never set, so its string is expected to be null rather
                // than a formatted default DateTime.
                Assert.Null(order.collectedDateTimeString);
            });
        }

        [Fact]
        public void ScheduledSmsTimeIsSentAsUtcLiteral()
        {
            InCulture("th-TH", () =>
            {
                var schedule = new SMSSchedule_Insert { SMSscheduleDateTime = new DateTime(2024, 3, 5, 14, 30, 0, DateTimeKind.Utc) };
                Assert.Equal("2024-03-05 14:30:00", schedule.SMSscheduleDateTimeString);
            });
        }

        [Fact]
        public void TrialEndInUnixSecondsBecomesLocalMySQLTime()
        {
            // The expected text is built from the same UTC moment, moved to the machine's local
            // zone and formatted invariantly, so the test passes in any time zone.
            string expected = new DateTime(2024, 3, 5, 14, 30, 0, DateTimeKind.Utc).ToLocalTime()
                .ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.Equal(expected, 1709649000L.UnixTimeStampToDateTime());
        }

        [Theory]
        [InlineData("jOHN smith", "John Smith")]
        [InlineData(null, null)]
        public void NamesAreTitleCasedAndNullKept(string input, string expected)
        {
            // TextInfo title-casing depends on culture, so en-AU is fixed here. A null input is
            // expected to come back as null rather than throw.
            InCulture("en-AU", () => Assert.Equal(expected, input.ToTitleCase()));
        }

        [Theory]
        [InlineData("sIGMA", "SIGMA")]
        [InlineData("", "")]
        public void CapitalizeFirstLetterChangesOnlyTheFirstLetter(string input, string expected)
        {
            // Only the first character is upper-cased and the rest is kept as given. An empty
            // string comes back unchanged.
            Assert.Equal(expected, input.CapitalizeFirstLetter());
        }

        [Fact]
        public void FredClassicScriptDateReadsMidnightStampAndRejectsOtherTimes()
        {
            InCulture("en-AU", () =>
            {
                // Spaces around the stamp are tolerated and a midnight time parses to the bare
                // date. A stamp with any other time is expected to throw FormatException.
                Assert.Equal(new DateTime(2024, 3, 5), new ScriptData { sdispdate = " 2024-03-05T00:00:00 " }.DateDispensed);
                Assert.Throws<FormatException>(() => new ScriptData { srxdate = "2024-03-05T10:15:00" }.DatePrescribed);
            });
        }
    }
}
