using System;
using System.Globalization;

public static class StringExtensions
{
    /// <summary>
    /// Parses only midnight timestamps such as "2024-03-05T00:00:00". Any other time of day throws
    /// a FormatException.
    /// </summary>
    public static DateTime FredClassicToDateTime(this string dateIn)
    {
        return DateTime.ParseExact(dateIn, "yyyy-MM-ddT00:00:00", null);
    }

    /// <summary>
    /// "jOHN smith" gives "John Smith". Null and empty strings are returned as they are.
    /// </summary>
    public static string ToTitleCase(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return value;
        return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
    }

    /// <summary>
    /// Upper-cases the first letter only: "sigma" gives "Sigma". Null and empty strings are returned
    /// as they are.
    /// </summary>
    public static string CapitalizeFirstLetter(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return value;
        return char.ToUpper(value[0]) + value.Substring(1);
    }
}
