/*
 * Plots two trailing stop lines from one source, each taken from its own Kinetic instance that
 * shares the ATR period but uses a different multiplier, and shades the band between them.
 * Initialize resolves the source before building both instances, and Calculate copies each
 * instance's value at the bar index into its plot.
 */
using Tickblaze.Core.Enums;
using Tickblaze.Scripts.Api.Attributes;
using Tickblaze.Scripts.Api.Bases;
using Tickblaze.Scripts.Api.Interfaces;
using Tickblaze.Scripts.Api.Models;

namespace MyIndicators;

public class DoubleKinetic : Indicator
{
    [Parameter("Source")]
    public ISeries<double> Source { get; set; }

    [Parameter("ATRPeriod")]
    [NumericRange(1, int.MaxValue)]
    public int Period { get; set; }  = 15;

    [Parameter("ATRMultiplier")]
    [NumericRange(0.1, double.MaxValue)]
    public double Multiplier { get; set; } = 1;
    
    [Parameter("ATRMultiplier2")]
    [NumericRange(0.1, double.MaxValue)]
    public double Multiplier2 { get; set; } = 2;
    
    [Plot("Result")]
    public PlotSeries Result { get; set; } = new(Color.Red, LineStyle.Solid, 2);
    
    [Plot("myResult")]
    public PlotSeries myResult { get; set; } = new(Color.Green, LineStyle.Solid, 2);
    
    private Kinetic _kinetic;
    private Kinetic _kinetic2;
    
    public DoubleKinetic()
    {
        Name = "DoubleKinetic";
        ShortName = "DK";
        IsOverlay = true;
    }

    protected override void Initialize()
    {
        // Resolved before the Kinetic instances are built so both receive the same series.
        Source ??= Bars.Close;
        _kinetic = new Kinetic(Source, Period, Multiplier);
        _kinetic2 = new Kinetic(Source, Period, Multiplier2);
        ShadeBetween(Result, myResult, Result.Color, myResult.Color, 0.2f);
    }

    protected override void Calculate(int index)
    {
        var value = Source[index];
        
        // Until index reaches Period there is no full ATR window, so both lines sit on the source.
        if (index < Period)
        {
            Result[index] = value;
            myResult[index] = value;
            return;
        }

        // With the default multipliers 1 and 2, a reset at value 100 with ATR 2 puts Result at 98
        // or 102 and myResult at 96 or 104.
        Result[index] = _kinetic[index];
        myResult[index] = _kinetic2[index];
    }
}
