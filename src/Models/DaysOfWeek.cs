/*
 * Maps English weekday names to numbers in one shared dictionary, from Monday 0 to Sunday 6.
 */
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models
{
    public static class DaysOfWeek
    {
        /// <summary>
        /// Lookups use the default case-sensitive comparer, so "monday" is not found.
        /// </summary>
        public static Dictionary<string, int> WeekDaysList { get; } = new Dictionary<string, int>
        {
            {"Monday",0},
            {"Tuesday",1},
            {"Wednesday",2},
            {"Thursday",3},
            {"Friday",4},
            {"Saturday",5},
            {"Sunday",6},
        };
    }
}
