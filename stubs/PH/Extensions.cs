// Stand-in for the PH.Common.Extensions library part the program uses: English ordinals.
using System;
using System.Globalization;

namespace PH.Common.Extensions
{
    public static class IntExtensions
    {
        /// <summary>
        /// 1 gives "1st", 2 "2nd", 3 "3rd", 4 "4th", 11-13 "11th"-"13th", 21 "21st" and so on.
        /// </summary>
        public static string ToOrdinalString(this int value)
        {
            int lastTwo = Math.Abs(value % 100);
            string suffix;
            if (lastTwo >= 11 && lastTwo <= 13)
            {
                suffix = "th";
            }
            else
            {
                switch (lastTwo % 10)
                {
                    case 1: suffix = "st"; break;
                    case 2: suffix = "nd"; break;
                    case 3: suffix = "rd"; break;
                    default: suffix = "th"; break;
                }
            }
            return value.ToString(CultureInfo.InvariantCulture) + suffix;
        }
    }
}
