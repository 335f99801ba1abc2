/*
 * Top-level wrapper whose GetCustomersResult property holds the deserialized customer result.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class GetCustomersResponse
{
    [JsonProperty("GetCustomersResult")]
    public GetCustomersResult GetCustomersResult { get; set; }
}
