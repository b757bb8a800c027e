using System;

public static class LanguageUtils
{
    /// <summary>
    /// The localized unit for count: the key's "One" form for one, the key itself otherwise.
    /// format gets {0} the count and {1} the unit.
    /// </summary>
    public static string GetUnits(int count, string key, string format = "{1}")
    {
        string unit = Localization.Get(Math.Abs(count) == 1 ? key + "One" : key);
        return string.Format(format, count, unit);
    }

    /// <summary>Minutes and seconds in words, e.g. "2 minutes 5 seconds"; a zero part is left out.</summary>
    public static string ToFullStringTime(int seconds)
    {
        int minutes = seconds / 60;
        seconds %= 60;
        string result = minutes > 0 ? GetUnits(minutes, "Minutes", "{0} {1}") : string.Empty;
        if (seconds > 0 || minutes == 0)
            result += (result.Length > 0 ? " " : string.Empty) + GetUnits(seconds, "Seconds", "{0} {1}");
        return result;
    }
}
