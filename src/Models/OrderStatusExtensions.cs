/*
 * Maps an order status to the text printed on a SpeedScan note. ToOrder and ToReceive get fixed
 * wording, and any other status falls back to its enum name.
 */
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models
{
    public static class OrderStatusExtensions
    {
        static readonly Dictionary<OrderStatus, string> EnumToSpeedScanNote = new Dictionary<OrderStatus, string>()
        {
            { OrderStatus.ToOrder, "TO BE ORDERED" },
            { OrderStatus.ToReceive, "ORDERED" }
        };

        public static string ToSpeedScanNoteStatus(this OrderStatus enumValue) =>
            EnumToSpeedScanNote.TryGetValue(enumValue, out string sentence) ? sentence : enumValue.ToString();
    }
}
