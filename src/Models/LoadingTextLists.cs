/*
 * Holds four fixed sets of five captions for the login loading screen: a default set, a debug set
 * and two seasonal sets, all static and shared by every caller.
 */
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models
{
    public class LoadingTextLists
    {
        public LoadingTextLists() { }

        /// <summary>
        /// Each list must keep at least five entries, because the loading view model reads indexes
        /// 0 to 4 directly.
        /// </summary>
        public static List<string> FunnyList = new List<string>()
        {
            "Vacuuming staples",
            "Hiding the Rikodeine",
            "Missing lunch",
            "Getting a coffee",
            "Loading dashboard"
        };

        /// <summary>
        /// This set is chosen ahead of any theme when the debug registry flag is on.
        /// </summary>
        public static List<string> DebugList = new List<string>()
        {
            "Getting Boot Settings",
            "Checking Terminal Auth",
            "Checking Dispense Connection",
            "Updating Waiting Lists",
            "Loading Dashboard"
        };

        public static List<string> ChristmasList = new List<string>()
        {
            "He's making a list",
            "He's checking it twice",
            "Naughty/Nice?",
            "Hopping in the sleigh",
            "Leaving North pole"
        };

        public static List<string> EasterList = new List<string>()
        {
            "Painting Easter eggs",
            "Hiding chocolate bunnies",
            "Eating carrots",
            "Checking bunny tracks",
            "Ready for an egg hunt"
        };
    }
}
