using Newtonsoft.Json;
using System;

namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Reads and writes StripeSubStatus as the payment provider's status string, e.g. "past_due".
    /// A status this enum does not name (e.g. "unpaid", or a number) reads as canceled.
    /// </summary>
    public class StripeSubStatusConverter : JsonConverter<StripeSubStatus>
    {
        public override StripeSubStatus ReadJson(JsonReader reader, Type objectType, StripeSubStatus existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            string status = reader.Value?.ToString() ?? "";
            return Enum.IsDefined(typeof(StripeSubStatus), status) ? (StripeSubStatus)Enum.Parse(typeof(StripeSubStatus), status) : StripeSubStatus.canceled;
        }

        public override void WriteJson(JsonWriter writer, StripeSubStatus value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToString());
        }
    }
}
