/*
 * Maps one customer record from "a:"-prefixed JSON keys and exposes plain name, street, town and
 * best-contact-phone properties over it. The mobile number arrives either as a string or as an
 * object carrying only an "@i:nil" flag, so AMobilePhone holds whichever form came in.
 * AMobilePhoneConverter reads and writes that two-form value. ParseStringConverter turns the
 * flag's string text into a bool.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class ACustomer
{
    [JsonProperty("a:Code")]
    public int ACode { get; set; }

    public string custPhone
    {
        get
        {
            if (!string.IsNullOrEmpty(AMobilePhone.String))
                return AMobilePhone.String;
            if (!string.IsNullOrEmpty(AHomePhone))
                return AHomePhone;
            return "";
        }
    }

    [JsonProperty("a:FirstName")]
    public string AFirstName { get; set; }

    [JsonProperty("a:HomePhone")]
    public string AHomePhone { get; set; }

    [JsonProperty("a:LastName")]
    public string ALastName { get; set; }

    [JsonProperty("a:MobilePhone")]
    public AMobilePhone AMobilePhone { get; set; }

    [JsonProperty("a:Address")]
    public AAddress AAddress { get; set; }

    public string FirstName
    {
        get { return AFirstName; }
    }

    public string LastName
    {
        get { return ALastName; }
    }

    /// <summary>
    /// Requires AAddress to be set and reads the street from it; SuburbName below reads the town
    /// the same way.
    /// </summary>
    public string Address
    {
        get { return AAddress.AStreet; }
    }

    public string SuburbName
    {
        get { return AAddress.ATown; }
    }
}

/// <summary>
/// Two-form value: exactly one of AWard or String is expected to be set. The implicit conversions
/// let either a string or an AWard be assigned directly.
/// </summary>
public struct AMobilePhone
{
    public AWard AWard;
    public string String;

    public static implicit operator AMobilePhone(AWard AWard) => new AMobilePhone { AWard = AWard };

    public static implicit operator AMobilePhone(string String) => new AMobilePhone { String = String };
}

public class AWard
{
    /// <summary>
    /// The flag's JSON value is a string such as "true", so ParseStringConverter parses it into the
    /// bool.
    /// </summary>
    [JsonProperty("@i:nil")]
    [JsonConverter(typeof(ParseStringConverter))]
    public bool INil { get; set; }
}

internal class ParseStringConverter : JsonConverter
{
    public override bool CanConvert(Type t)
    {
        return t == typeof(bool) || t == typeof(bool?);
    }

    /// <summary>
    /// A null token gives null. Any other token is read as a string and parsed with bool.TryParse,
    /// which ignores case, so "True" gives true. Text such as "yes" throws.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null) return null;
        var value = serializer.Deserialize<string>(reader);
        bool l;
        if (bool.TryParse(value, out l))
            return l;
        throw new Exception("Cannot unmarshal type bool");
    }

    /// <summary>
    /// Writes the bool back as the string "true" or "false", the same form ReadJson accepts.
    /// </summary>
    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        if (untypedValue == null)
        {
            serializer.Serialize(writer, null);
            return;
        }
        var value = (bool)untypedValue;
        var boolString = value ? "true" : "false";
        serializer.Serialize(writer, boolString);
        return;
    }

    public static readonly ParseStringConverter Singleton = new ParseStringConverter();
}

internal class AMobilePhoneConverter : JsonConverter
{
    public override bool CanConvert(Type t)
    {
        return t == typeof(AMobilePhone) || t == typeof(AMobilePhone?);
    }

    /// <summary>
    /// A string or date token becomes the String form and a JSON object becomes the AWard form. Any
    /// other token, including null, throws.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            case JsonToken.String:
            case JsonToken.Date:
                var stringValue = serializer.Deserialize<string>(reader);
                return new AMobilePhone { String = stringValue };

            case JsonToken.StartObject:
                var objectValue = serializer.Deserialize<AWard>(reader);
                return new AMobilePhone { AWard = objectValue };
        }
        throw new Exception("Cannot unmarshal type AMobilePhone");
    }

    /// <summary>
    /// When both forms are set, String wins. When neither is set, the value cannot be written and
    /// an exception is thrown.
    /// </summary>
    public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
    {
        var value = (AMobilePhone)untypedValue;
        if (value.String != null)
        {
            serializer.Serialize(writer, value.String);
            return;
        }
        if (value.AWard != null)
        {
            serializer.Serialize(writer, value.AWard);
            return;
        }
        throw new Exception("Cannot marshal type AMobilePhone");
    }

    public static readonly AMobilePhoneConverter Singleton = new AMobilePhoneConverter();
}
