/*
 * Pins the date and clock helpers with worked values. The assembly attribute stops tests from
 * running in parallel. The test classes need this because they share one game and one PlayerPrefs
 * store.
 */
using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilityTests
{
    [Fact]
    public void DatesShiftThroughMonthEndsAndLeapDays()
    {
        // Month and year steps clamp to the last valid day: 31 January plus one month gives 28
        // February, and 29 February plus one year also gives 28 February.
        Assert.Equal("28.02.2077", UtililyFunctionsStatic.DateToString(UtililyFunctionsStatic.AddYearsMonthsDays(new DateTime(2077, 1, 31), 0, 1, 0)));
        Assert.Equal("28.02.2077", UtililyFunctionsStatic.DateToString(UtililyFunctionsStatic.AddYearsMonthsDays(new DateTime(2076, 2, 29), 1, 0, 0)));
        // Going back 20 years and 15 days from 24.10.2077 gives 09.10.2057.
        Assert.Equal("09.10.2057", UtililyFunctionsStatic.DateToString(UtililyFunctionsStatic.AddYearsMonthsDays(new DateTime(2077, 10, 24), -20, 0, -15)));
    }

    [Fact]
    public void AgeGrowsOnTheBirthdayItself()
    {
        DateTime today = new DateTime(2077, 10, 24);
        // Age goes up on the birthday itself, and one day earlier it is still a year less.
        Assert.Equal(21, UtililyFunctionsStatic.YearsSince(today, new DateTime(2056, 10, 24)));
        Assert.Equal(20, UtililyFunctionsStatic.YearsSince(today, new DateTime(2056, 10, 25)));
    }

    [Fact]
    public void ClockTextAndKeyPairs()
    {
        // Fractional hours become minutes: .5 gives 30 and .75 gives 45.
        Assert.Equal("06:30", UtililyFunctionsStatic.TimeString(6.5f));
        Assert.Equal("17:45", UtililyFunctionsStatic.TimeString(17.75f));
        // Both names must appear, in either order.
        Assert.True(UtililyFunctionsStatic.Contains("IDName PrescriptionName", "PrescriptionName", "IDName"));
        Assert.True(UtililyFunctionsStatic.Contains("PrescriptionName IDName", "PrescriptionName", "IDName"));
        Assert.False(UtililyFunctionsStatic.Contains("IDName CurrentDate", "PrescriptionName", "IDName"));
    }
}
