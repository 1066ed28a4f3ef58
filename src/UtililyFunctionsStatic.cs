using System;
using System.Globalization;

/// <summary>
/// Helpers for names, dates and clock text shared by the dialogue, the day cycle and the
/// inspection.
/// </summary>
public static class UtililyFunctionsStatic
{
    private static readonly string[] firstNames = new string[]{
        "Ada", "Boris", "Chen", "Dara", "Elio", "Farah", "Gus", "Hana", "Ivo", "Juno", "Kai", "Lena"
    };

    private static readonly string[] lastNames = new string[]{
        "Novak", "Sato", "Okafor", "Ibarra", "Lind", "Moreau", "Petrov", "Quinn", "Rossi", "Tanaka"
    };

    public static string GenerateAName()
    {
        return firstNames[UnityEngine.Random.Range(0, firstNames.Length)] + " " + lastNames[UnityEngine.Random.Range(0, lastNames.Length)];
    }

    /// <summary>
    /// Shifts a date by years, then months, then days; a day past the end of the month lands on
    /// its last day (29 February plus one year is 28 February).
    /// </summary>
    public static DateTime AddYearsMonthsDays(DateTime date, int years, int months, int days)
    {
        return date.AddYears(years).AddMonths(months).AddDays(days);
    }

    public static string DateToString(DateTime date)
    {
        return date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Clock text for an hour of day as a float: 6.5 is "06:30".
    /// </summary>
    public static string TimeString(float hours)
    {
        int wholeHours = (int) hours;
        int minutes = (int) ((hours - wholeHours) * 60);
        return wholeHours.ToString("00") + ":" + minutes.ToString("00");
    }

    /// <summary>
    /// True when the text holds both keys, in any order.
    /// </summary>
    public static bool Contains(string text, string a, string b)
    {
        return text.Contains(a) && text.Contains(b);
    }

    /// <summary>
    /// Whole years from then to now: an age, which grows on the birthday itself.
    /// </summary>
    public static int YearsSince(DateTime now, DateTime then)
    {
        int years = now.Year - then.Year;
        if (now < then.AddYears(years))
        {
            years--;
        }
        return years;
    }
}
