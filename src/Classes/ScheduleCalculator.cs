/*
 * Computes the next run date of a recurring schedule and the sentence that describes it, both by
 * switching on ScheduleTypes. GetNextDate moves a date forward by days, by weeks, or to a target
 * day of the month. GetUserDisplay builds its text from the same type, start date and Frequency,
 * so both switches need a case when a type is added.
 */
using System;
using PH.Common.Extensions;
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.Classes
{
    public static class ScheduleCalculator
    {
        public static DateTime GetNextDate(ScheduleTypes scheduleType, DateTime TestDate, int Frequency)
        {
            // Stays today for an unhandled schedule type, so such a type yields today's date
            // rather than TestDate.
            DateTime newTime = DateTime.Today;
            switch (scheduleType)
            {

                case ScheduleTypes.EveryXDays:
                    // Frequency is a day count here; 0 returns TestDate itself and a negative
                    // value moves it backwards.
                    newTime = TestDate.AddDays(Frequency);
                    break;


                case ScheduleTypes.OnDayX:
                    // It will be either that month or next month
                    int test_day = TestDate.Day;
                    int test_month = TestDate.Month;
                    int test_year = TestDate.Year;

                    var daysInMonth = DateTime.DaysInMonth(test_year, test_month);

                    // Here Frequency is a day of the month, capped to this month's length: 31 in a
                    // 30-day month becomes 30. A Frequency below 1 reaches the next-month branch,
                    // where the DateTime constructor throws ArgumentOutOfRangeException.
                    int day = (daysInMonth < Frequency) ? daysInMonth : Frequency ;

                    // If TestDate is already on (or past) the capped target day, the date moves to
                    // next month, so the same date never repeats.
                    if (test_day < day)
                    {
                        // The new DateTime is at midnight and drops TestDate's time of day; 10
                        // March with a target of 15 gives 15 March.
                        newTime = new DateTime(test_year,test_month,day);
                    }
                    else
                    {
                        // The target day is capped again for next month's length; 30 April with a
                        // target of 31 gives 31 May.
                        DateTime nextMonth = new DateTime(test_year, test_month, 1).AddMonths(1);
                        newTime = new DateTime(nextMonth.Year, nextMonth.Month, Math.Min(Frequency, DateTime.DaysInMonth(nextMonth.Year, nextMonth.Month)));
                    }

                    break;

                case ScheduleTypes.OnDayTypeX: 

                    // frequency is weeks
                    int DaysFromDate = Frequency * 7;
                    // Frequency 2 gives 14 days later, the same weekday that GetUserDisplay names.
                    newTime = TestDate.AddDays(DaysFromDate);
                    break;

                case ScheduleTypes.OnceOff:
                    newTime = TestDate;
                    break;

                default:
                    break;

            }

            return newTime;
        }

        public static string GetUserDisplay(ScheduleTypes scheduleType, DateTime startDate, int Frequency)
        {
            switch (scheduleType)
            {
                case ScheduleTypes.EveryXDays:
                    return $"Every {Frequency} Days";

                case ScheduleTypes.OnDayX:
                    return "On day " + Frequency.ToOrdinalString() + " of each month";

                case ScheduleTypes.OnDayTypeX:
                    // DayOfWeek prints its enum name, so this reads, for example, "Every 2 Weeks
                    // on Mondays".
                    return $"Every {Frequency} Weeks on {startDate.DayOfWeek}s";

                case ScheduleTypes.OnceOff:
                    return "Once off on " + startDate.ToShortDateString();

                default:
                    return "";
            }
        }

    }
}
