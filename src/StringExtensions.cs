using System;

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
}
