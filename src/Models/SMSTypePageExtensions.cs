/*
 * Turns an SMSType into display wording through a fixed lookup table. A type without an entry
 * falls back to its enum name through ToString, so a newly added SMSType shows its raw name until
 * a sentence is added to the map.
 */
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models
{
    public static class SMSTypePageExtensions
    {
        static readonly Dictionary<SMSType, string> EnumToSentenceMap = new Dictionary<SMSType, string>()
        {
            { SMSType.Requested, "Requested to Order" },
            { SMSType.Ordered, "Ordered from Supplier" },
            { SMSType.Received, "Received in Pharmacy" },
            { SMSType.Collected, "Collected" },
            { SMSType.Reminder, "Standard Order Reminder" },
            { SMSType.WaitingListAdded, "Added to Waiting List" },
            { SMSType.WaitingListArrived, "Waiting List item arrived" },
            { SMSType.WaitingListReminder, "Waiting List Reminder" },
            { SMSType.SpeedScanSMSCollect, "SpeedScan Collection" }
        };

        public static string ToSentence(this SMSType enumValue) =>
            EnumToSentenceMap.TryGetValue(enumValue, out string sentence) ? sentence : enumValue.ToString();
    }
}
