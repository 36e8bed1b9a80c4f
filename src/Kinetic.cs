using Tickblaze.Core.Enums;
using Tickblaze.Scripts.Api.Attributes;
using Tickblaze.Scripts.Api.Bases;
using Tickblaze.Scripts.Api.Interfaces;
using Tickblaze.Scripts.Api.Models;
using Tickblaze.Scripts.Indicators;

namespace MyIndicators;

public class Kinetic : Indicator
{
    [Parameter("Source")]
    public ISeries<double> Source { get; set; }

    [Parameter("ATR Period")]
    [NumericRange(1, int.MaxValue)]
    public int AtrPeriod { get; set; } = 15;

    [Parameter("ATR Multiplier")]
    [NumericRange(1, double.MaxValue)]
    public double ATRMultiplier { get; set; } = 1.0;

    [Plot("Result")]
    public PlotSeries Result { get; set; } = new(Color.Black);

    private AverageTrueRange _averageTrueRange;

    public Kinetic()
    {
        Name = "Kinetic";
        ShortName = "Kinetic";
        IsOverlay = true;
    }

    public Kinetic(ISeries<double> source, int atrPeriod, double atrMultiplier) : this()
    {
        Source = source;
        AtrPeriod = atrPeriod;
        ATRMultiplier = atrMultiplier;
    }

    protected override void Initialize()
    {
        var maType = MovingAverageType.Simple;
        _averageTrueRange = new AverageTrueRange(AtrPeriod, maType);
        Source ??= Bars.Close;
    }

    protected override void Calculate(int index)
    {
        var value = Source[index];
        // Defaults to the source, so a value exactly equal to the last stop sets the stop to it.
        var newStop = Source[index];

        // The first AtrPeriod bars seed the stop with the source, which gives index - 1 a value
        // from the first calculated bar on.
        if (index < AtrPeriod)
            Result[index] = value;
        else
        {
            var atrMult = _averageTrueRange[index] * ATRMultiplier;
            var previousValue = Source[index - 1];
            var lastStopValue = Result[index - 1];
            
            // The stop only ratchets while the current and previous values stay on the same side
            // of it. A cross resets it one ATR multiple away from the value, e.g. value 100, ATR
            // 2, multiplier 1.5 gives 97 or 103.
            if (value > lastStopValue && previousValue > lastStopValue)
                // Both recent closes are above the previous stop: ratchet it up
                newStop = Math.Max(lastStopValue, value - atrMult);
            else if (value < lastStopValue && previousValue < lastStopValue)
                // Both recent closes are below the previous stop: ratchet it down
                newStop = Math.Min(lastStopValue, value + atrMult);
            else if (value > lastStopValue)
                newStop = value - atrMult;
            else if (value < lastStopValue)
                newStop = value + atrMult;

            Result[index] = newStop;

            
        }
    }
}
