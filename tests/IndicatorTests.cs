/*
 * Checks two indicators against one set of hand-made bars. Each test builds bars from the same
 * closes, reads the last bar's indexer to run every calculation, and then compares the returned
 * value and each whole plot series with expected numbers. A PlotSeries is a dictionary, so its
 * Values come out in the order bars were calculated.
 */
using MyIndicators;
using Tickblaze.Scripts.Api.Models;
using Xunit;

public class IndicatorTests
{
    // Bars that span one point either side of their closes.
    private static BarSeries Bars(params double[] closes)
    {
        var bars = new BarSeries();
        foreach (var close in closes)
        {
            bars.High.Add(close + 1);
            bars.Low.Add(close - 1);
            bars.Close.Add(close);
        }
        return bars;
    }

    private static readonly double[] Closes = [10, 11, 12, 13, 12, 10, 9, 8, 11];
    /// <summary>
    /// These are DoubleKinetic's Result values with Period 2, one per close.
    /// </summary>
    private static readonly double[] Stops = [10, 11, 10, 11, 11, 12.5, 11.5, 10, 8];

    [Fact]
    public void KineticTrailsItsSource()
    {
        var kinetic = new Kinetic(Bars(Closes).High, 2, 1) { Bars = Bars(Closes) };

        // The indexer returns the first plot at bar 8, so 9 equals Stops[8] + 1.
        Assert.Equal(9, kinetic[8]);
        Assert.Equal(Stops.Select(stop => stop + 1), kinetic.Result.Values);
    }

    [Fact]
    public void DoubleKineticDrawsTwoLinesAndShadesBetweenThem()
    {
        var doubleKinetic = new DoubleKinetic { Bars = Bars(Closes), Period = 2 };

        // The value 8 is Stops[8], the last value of the first plot.
        Assert.Equal(8, doubleKinetic[8]);
        Assert.Equal(Stops, doubleKinetic.Result.Values);
        Assert.Equal([10, 11, 8, 9, 9, 9, 9, 12, 12], doubleKinetic.myResult.Values);
        Assert.Equal((doubleKinetic.Result, doubleKinetic.myResult, Color.Red, Color.Green, 0.2f), doubleKinetic.Shading);
    }
}
