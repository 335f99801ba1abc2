using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Reads and writes StripeSubStatus as the payment provider's status string, e.g. "past_due".
    /// </summary>
    public class StripeSubStatusConverter : JsonConverter<StripeSubStatus>
    {
        public override StripeSubStatus Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string status = reader.GetString();
            if (Enum.TryParse(status, out StripeSubStatus result))
                return result;

            throw new JsonException($"Unknown subscription status '{status}'.");
        }

        public override void Write(Utf8JsonWriter writer, StripeSubStatus value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString());
        }
    }
}
