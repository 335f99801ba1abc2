/*
 * Supplies a fixed list of the eight Australian state and territory names, ordered alphabetically,
 * through one static field.
 */
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models
{
    public static class AustralianStates
    {
        public static List<string> States = new List<string>()
        {
            "Australian Capital Territory",
            "New South Wales",
            "Northern Territory",
            "Queensland",
            "South Australia",
            "Tasmania",
            "Victoria",
            "Western Australia"
       };
    }
}
