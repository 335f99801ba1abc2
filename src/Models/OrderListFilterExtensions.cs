/*
 * Turns an OrderListFilter value into the sentence shown for it by looking it up in a fixed map.
 */
using SpecialOrders_Calnetec.Models.Enums;
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models {
    public static class OrderListFilterExtensions {

        private static readonly Dictionary<OrderListFilter, string> EnumToSentenceMap = new Dictionary<OrderListFilter, string>
        {
            { OrderListFilter.ShowAll, "Show All Orders" },
            { OrderListFilter.ShowOnlyToday, "Show Due Today Only" },
            { OrderListFilter.HideBackorders, "Hide Backorders" },
            { OrderListFilter.ShowOnlyBackorders, "Show Only Backorders" }
        };

        public static string ToSentence(this OrderListFilter enumValue) {
            // A value without a map entry falls back to its ToString() form. An undefined cast
            // such as (OrderListFilter)99 therefore displays as "99".
            return EnumToSentenceMap.TryGetValue(enumValue, out string sentence) ? sentence : enumValue.ToString();
        }

    }
}
