/*
 * Checks that setting a cumulative sky's time range without an increment keeps the 6 to 18 hour
 * range and sets the increment to 0.1.
 */
using Autodesk.Ecotect.EcotectAPI;
using Xunit;

public class CumulativeSkyTests
{
    [Fact]
    public void TimeRangeWithoutIncrement_UsesATenthOfAnHour()
    {
        using var controller = new SolarAnalysisController();
        var sky = controller.getCumulativeSky();

        sky.setTimeRange(6f, 18f);

        Assert.Equal(6f, sky.getStartTime());
        Assert.Equal(18f, sky.getEndTime());
        Assert.Equal(0.1f, sky.getTimeIncrement());
    }
}
