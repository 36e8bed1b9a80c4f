// Stand-in for the charting platform's script API, which can't be had here: only what src/ calls.
// It renders nothing; ShadeBetween only keeps what it was asked.
using Tickblaze.Core.Enums;
using Tickblaze.Scripts.Api.Attributes;
using Tickblaze.Scripts.Api.Interfaces;
using Tickblaze.Scripts.Api.Models;

namespace Tickblaze.Core.Enums
{
    public enum MovingAverageType { Simple }

    public enum LineStyle { Solid }
}

namespace Tickblaze.Scripts.Api.Attributes
{
    public class ParameterAttribute(string name) : Attribute { public string Name => name; }

    public class NumericRangeAttribute(double min, double max) : Attribute
    {
        public double Min => min;
        public double Max => max;
    }

    public class PlotAttribute(string name) : Attribute { public string Name => name; }
}

namespace Tickblaze.Scripts.Api.Interfaces
{
    public interface ISeries<T> { T this[int index] { get; } }
}

namespace Tickblaze.Scripts.Api.Models
{
    public enum Color { Black, Red, Green }

    public class DataSeries : List<double>, ISeries<double>;

    public class BarSeries
    {
        public DataSeries High { get; } = new();
        public DataSeries Low { get; } = new();
        public DataSeries Close { get; } = new();
    }

    // Line style and thickness only matter to a renderer.
    public class PlotSeries(Color color, LineStyle lineStyle = LineStyle.Solid, int thickness = 1) : Dictionary<int, double>
    {
        public Color Color => color;
    }
}

namespace Tickblaze.Scripts.Api.Bases
{
    public abstract class Indicator
    {
        // The bars of the indicator in Initialize, for those that it creates.
        [ThreadStatic] private static BarSeries _initializing;
        private bool _initialized;
        private int _calculated;

        public string Name { get; set; }
        public string ShortName { get; set; }
        public bool IsOverlay { get; set; }
        public BarSeries Bars { get; set; } = _initializing;
        public (PlotSeries, PlotSeries, Color, Color, float)? Shading { get; private set; }

        protected virtual void Initialize() { }

        protected abstract void Calculate(int index);

        protected void ShadeBetween(PlotSeries first, PlotSeries second, Color firstColor, Color secondColor, float opacity) =>
            Shading = (first, second, firstColor, secondColor, opacity);

        // Initializes once, calculates bar by bar up to index and returns the first plot's value there.
        public double this[int index]
        {
            get
            {
                if (!_initialized)
                {
                    _initialized = true;
                    _initializing = Bars;
                    Initialize();
                    _initializing = null;
                }
                for (; _calculated <= index; _calculated++)
                    Calculate(_calculated);
                var plot = GetType().GetProperties().First(p => p.IsDefined(typeof(PlotAttribute), true));
                return ((PlotSeries)plot.GetValue(this))[index];
            }
        }
    }
}

namespace Tickblaze.Scripts.Indicators
{
    public class AverageTrueRange(int period, MovingAverageType maType) : Api.Bases.Indicator
    {
        [Plot("ATR")]
        public PlotSeries Result { get; } = new(Color.Black);

        // Each bar's high to low, stretched to the previous close, averaged over the last period bars.
        protected override void Calculate(int index)
        {
            var start = Math.Max(0, index - period + 1);
            Result[index] = Enumerable.Range(start, index - start + 1).Average(i =>
                Math.Max(Bars.High[i], Bars.Close[Math.Max(0, i - 1)]) - Math.Min(Bars.Low[i], Bars.Close[Math.Max(0, i - 1)]));
        }
    }
}
