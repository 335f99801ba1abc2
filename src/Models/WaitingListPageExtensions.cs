/*
 * Maps a waiting-list page to the status word shown for it. ReadyToCollect and Allocated both give
 * "Allocated", so the text cannot tell those two apart. A page with no entry falls back to its
 * enum name.
 */
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models
{
    public static class WaitingListPageExtensions
    {
        static readonly Dictionary<WaitingListPage, string> EnumToSentenceMap = new Dictionary<WaitingListPage, string>()
        {
            { WaitingListPage.WaitingForStock, "Waiting" },
            { WaitingListPage.ReadyToCollect, "Allocated" },
            { WaitingListPage.Allocated, "Allocated" },
            { WaitingListPage.Collected, "Collected" },
            { WaitingListPage.Removed, "Removed" },
        };

        public static string ToSentence(this WaitingListPage enumValue) =>
            EnumToSentenceMap.TryGetValue(enumValue, out string sentence) ? sentence : enumValue.ToString();
    }
}
