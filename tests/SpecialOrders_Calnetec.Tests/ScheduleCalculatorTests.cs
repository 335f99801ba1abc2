/*
 * Checks ScheduleCalculator.GetNextDate for each schedule type. The cases are a fixed step in
 * days, a day of the month capped at month end, a week-based step, a once-off date that stays put,
 * and older types that simply return today.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    public class ScheduleCalculatorTests
    {
        [Fact]
        public void SkippingADay31ScheduleGivesOneDateEachMonthCappedAtMonthEnd()
        {
            // As the schedule alerts' Skip and the ScheduleDetails preview chain it: each next date
            // is worked out from the one before.
            var date = new DateTime(2025, 11, 30);
            var dates = new List<DateTime>();
            for (int i = 0; i < 4; i++)
            {
                // Each date is fed back in as the next input. After February gives the 28th, the
                // following step must still land on March 31, so the result has to come from the
                // frequency rather than the previous day of the month.
                date = ScheduleCalculator.GetNextDate(ScheduleTypes.OnDayX, date, 31);
                dates.Add(date);
            }

            Assert.Equal(new[] { new DateTime(2025, 12, 31), new DateTime(2026, 1, 31), new DateTime(2026, 2, 28), new DateTime(2026, 3, 31) }, dates);
        }

        /// <summary>
        /// Every 28 days adds 28 days. For day 15, a start before the 15th stays in the same month
        /// and a start on the 15th moves to the next month. Day 31 in April caps at the 30th, day
        /// 30 after February 28 gives March 30, OnDayTypeX with 2 adds two weeks, and once-off
        /// returns the given date.
        /// </summary>
        [Theory]
        [InlineData(ScheduleTypes.EveryXDays, "2025-01-10", 28, "2025-02-07")]
        [InlineData(ScheduleTypes.OnDayX, "2025-01-10", 15, "2025-01-15")]
        [InlineData(ScheduleTypes.OnDayX, "2025-01-15", 15, "2025-02-15")]
        [InlineData(ScheduleTypes.OnDayX, "2025-04-10", 31, "2025-04-30")]
        [InlineData(ScheduleTypes.OnDayX, "2025-02-28", 30, "2025-03-30")]
        [InlineData(ScheduleTypes.OnDayTypeX, "2025-01-06", 2, "2025-01-20")]
        [InlineData(ScheduleTypes.OnceOff, "2025-01-06", 0, "2025-01-06")]
        public void NextDateFollowsTheScheduleType(ScheduleTypes type, string given, int frequency, string expected)
        {
            DateTime next = ScheduleCalculator.GetNextDate(type, Date(given), frequency);

            Assert.Equal(Date(expected), next);
        }

        [Fact]
        public void OlderScheduleTypesAreDueToday()
        {
            DateTime before = DateTime.Today;
            DateTime next = ScheduleCalculator.GetNextDate(ScheduleTypes.MONTH, new DateTime(2025, 1, 10), 1);

            // A range from before the call to after it lets the test pass even if it runs across
            // midnight.
            Assert.InRange(next, before, DateTime.Today);
        }

        static DateTime Date(string text) => DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
}
