/*
 * Marked serializable, it pairs a dispense type number with site settings held as a JSON string.
 */
using System;

namespace SpecialOrders_Calnetec.Models.Dispense
{
    [Serializable]
    public class UpdateDispenseSettingsRequest
    {
        public int DispenseType { get; set; }
        public string DispenseSiteSettingsJson { get; set; }
    }
}
