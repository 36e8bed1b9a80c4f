// Does the charting platform's part: settings, bars from a CSV file, calculation, plots printed.
using System.Globalization;
using System.Reflection;
using Tickblaze.Scripts.Api.Attributes;
using Tickblaze.Scripts.Api.Bases;
using Tickblaze.Scripts.Api.Models;

// Invariant culture makes double.Parse and ChangeType read dot decimals, and makes the printed
// values use them too.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// args[0] names a type in the MyIndicators namespace of Kinetic's assembly; passing true makes
// GetType throw if no such type exists.
var indicator = (Indicator)Activator.CreateInstance(typeof(MyIndicators.Kinetic).Assembly.GetType("MyIndicators." + args[0], true));

// Each argument after the CSV path is Name=value, where Name is a public property of the
// indicator.
foreach (var setting in args[2..].Select(arg => arg.Split('=')))
{
    var property = indicator.GetType().GetProperty(setting[0]);
    var value = Convert.ChangeType(setting[1], property.PropertyType);
    var range = property.GetCustomAttribute<NumericRangeAttribute>();
    // The range is inclusive, so Min and Max themselves pass; anything outside stops with exit
    // code 1 before any bars are read.
    if (Convert.ToDouble(value) < range.Min || Convert.ToDouble(value) > range.Max)
    {
        Console.Error.WriteLine($"{property.GetCustomAttribute<ParameterAttribute>().Name} must be from {range.Min} to {range.Max}");
        return 1;
    }
    property.SetValue(indicator, value);
}

// The first CSV line is a header; the columns are date, high, low and close.
var rows = File.ReadLines(args[1]).Skip(1).Select(line => line.Split(',')).ToList();
indicator.Bars = new BarSeries();
foreach (var row in rows)
{
    indicator.Bars.High.Add(double.Parse(row[1]));
    indicator.Bars.Low.Add(double.Parse(row[2]));
    indicator.Bars.Close.Add(double.Parse(row[3]));
}
// Reading the last bar initializes the indicator and calculates every bar from 0, so all plots are
// filled before printing.
_ = indicator[rows.Count - 1];

var plots = indicator.GetType().GetProperties().Where(p => p.IsDefined(typeof(PlotAttribute))).ToList();
Console.WriteLine("Date,Close," + string.Join(",", plots.Select(p => p.GetCustomAttribute<PlotAttribute>().Name)));
for (var i = 0; i < rows.Count; i++)
    Console.WriteLine($"{rows[i][0]},{rows[i][3]},{string.Join(",", plots.Select(p => ((PlotSeries)p.GetValue(indicator))[i].ToString("0.##")))}");
if (indicator.Shading is var (_, _, firstColor, secondColor, opacity))
    Console.WriteLine($"Shaded band: {firstColor} and {secondColor}, opacity {opacity}");
return 0;
