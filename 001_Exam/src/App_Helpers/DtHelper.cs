using System;

/// <summary>
/// Dates for display.
/// </summary>
public class DtHelper
{
    /// <summary>The date and time to the minute; the text itself when it is no date.</summary>
    public static string GetDayTime(string date)
    {
        DateTime d;
        return DateTime.TryParse(date, out d) ? d.ToString("yyyy-MM-dd HH:mm") : date;
    }
}
