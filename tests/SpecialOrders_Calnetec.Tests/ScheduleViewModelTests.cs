/*
 * Checks ScheduleViewModel's text for the schedule list, its frequency defaults, its category
 * lookup against the static category list, and the dashboard's count of due schedules. Setting
 * ScheduleType resets Frequency to that type's default only when the type changes. Setting the
 * type and then the frequency keeps the frequency.
 */
using System;
using System.Globalization;
using System.Threading;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    public class ScheduleViewModelTests
    {
        /// <summary>
        /// Week-based text names the weekday of the start date, a Monday here. Once-off shows the
        /// start date in invariant short-date form, month first, and an older type gives empty
        /// text.
        /// </summary>
        [Theory]
        [InlineData(ScheduleTypes.EveryXDays, 28, "Every 28 Days")]
        [InlineData(ScheduleTypes.OnDayX, 31, "On day 31st of each month")]
        [InlineData(ScheduleTypes.OnDayTypeX, 2, "Every 2 Weeks on Mondays")]
        [InlineData(ScheduleTypes.OnceOff, 0, "Once off on 01/06/2025")]
        [InlineData(ScheduleTypes.WEEK, 1, "")]
        public void ScheduleListShowsEachTypeInWords(ScheduleTypes type, int frequency, string expected)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var schedule = new ScheduleViewModel { ScheduleType = type, startDate = new DateTime(2025, 1, 6) };
                // Frequency is set after ScheduleType because choosing a type overwrites it with
                // the type's default.
                schedule.Frequency = frequency;

                Assert.Equal(expected, schedule.userDisplay);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Theory]
        [InlineData(ScheduleTypes.EveryXDays, 28)]
        [InlineData(ScheduleTypes.OnDayX, 1)]
        [InlineData(ScheduleTypes.OnDayTypeX, 4)]
        [InlineData(ScheduleTypes.OnceOff, 9)]
        public void ChoosingAScheduleTypeSetsItsDefaultFrequency(ScheduleTypes type, int expected)
        {
            // Frequency 9 is set first to show that each type replaces it. OnceOff keeps the 9, so
            // it has no default of its own.
            var schedule = new ScheduleViewModel { Frequency = 9 };

            schedule.ScheduleType = type;

            Assert.Equal(expected, schedule.Frequency);
        }

        [Fact]
        public void ChoosingTheSameTypeAgainKeepsTheEditedFrequency()
        {
            var schedule = new ScheduleViewModel { ScheduleType = ScheduleTypes.EveryXDays };
            schedule.Frequency = 14;

            // Choosing the same type again is not a change, so the edited 14 survives.
            schedule.ScheduleType = ScheduleTypes.EveryXDays;

            Assert.Equal(14, schedule.Frequency);
        }

        [Theory]
        [InlineData(0, "Ongoing")]
        [InlineData(5, "5")]
        public void OrderLimitOfZeroShowsAsOngoing(int limit, string expected)
        {
            // A limit of zero means no limit and is shown as "Ongoing". Any other value is shown
            // as its number.
            Assert.Equal(expected, new ScheduleViewModel { OrderLimit = limit }.Text_OrderLimit);
        }

        [Fact]
        public void ScheduleOfAnInactiveCategoryShowsNoCategoryName()
        {
            // The static category list is replaced for this test and restored in finally.
            var saved = CalnetecMasterSettings.categories;
            CalnetecMasterSettings.categories = new System.Collections.Generic.List<Category>
            {
                new Category { categoryID = 1, categoryName = "Fridge", active = true },
                new Category { categoryID = 2, categoryName = "Old", active = false }
            };
            try
            {
                Assert.Equal("Fridge", new ScheduleViewModel { categoryID = 1 }.categoryName);
                // Category 2 exists but is inactive, and it is expected to give a null name, so
                // the lookup only considers active categories.
                Assert.Null(new ScheduleViewModel { categoryID = 2 }.categoryName);
            }
            finally
            {
                CalnetecMasterSettings.categories = saved;
            }
        }

        [Fact]
        public void DashboardCountsDueSchedulesAndSkipsOnesWithNoNextDate()
        {
            var values = new DashboardButtonValues
            {
                ScheduleList = new System.Collections.Generic.List<Schedule>
                {
                    new Schedule { nextScheduleDate = DateTime.Today.AddDays(-1) },
                    new Schedule { nextScheduleDate = null },
                    new Schedule { nextScheduleDate = DateTime.Today.AddDays(3) }
                }
            };

            // Yesterday's schedule counts as due and the one three days ahead does not. A null
            // next date is skipped rather than causing a failure.
            Assert.Equal(1, values.ScheduleAlerts);
        }
    }
}
