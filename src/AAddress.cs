/*
 * Holds one postal address read by Newtonsoft.Json from JSON keys that carry an "a:" prefix.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class AAddress
{
    [JsonProperty("a:PostCode")]
    public long? APostCode { get; set; }

    [JsonProperty("a:State")]
    public string AState { get; set; }

    [JsonProperty("a:Street")]
    public string AStreet { get; set; }

    [JsonProperty("a:Town")]
    public string ATown { get; set; }
}
