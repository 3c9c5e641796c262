// Stand-in for the host application's framework (not the real framework): time stamps, waveforms,
// ranges and value formatters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework;

namespace NationalInstruments
{
    /// <summary>A point in time.</summary>
    public struct PrecisionDateTime
    {
        public PrecisionDateTime(DateTime dateTime) => DateTime = dateTime;
        public DateTime DateTime { get; }
        public static PrecisionDateTime Today => new PrecisionDateTime(System.DateTime.Today);
        public static PrecisionDateTime FromDateTime(DateTime dateTime) => new PrecisionDateTime(dateTime);
        public PrecisionDateTime ToLocalTime() => new PrecisionDateTime(DateTime.ToLocalTime());
        public PrecisionDateTime AddDays(double days) => new PrecisionDateTime(DateTime.AddDays(days));
        public DateTime ToDateTime() => DateTime;
        public override string ToString() => DateTime.ToString("o", CultureInfo.InvariantCulture);
    }

    /// <summary>A time span in seconds.</summary>
    public struct PrecisionTimeSpan
    {
        public PrecisionTimeSpan(double seconds) => TotalSeconds = seconds;
        public double TotalSeconds { get; }
    }

    /// <summary>Samples taken at a fixed interval from a start time.</summary>
    public sealed class AnalogWaveform<T>
    {
        public AnalogWaveform(string channelName, PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval, T[] samples, IUnits units)
        {
            ChannelName = channelName;
            StartTime = startTime;
            SampleInterval = sampleInterval;
            Samples = samples;
            Units = units;
        }

        public string ChannelName { get; }
        public PrecisionDateTime StartTime { get; }
        public PrecisionTimeSpan SampleInterval { get; }
        public T[] Samples { get; }
        public IUnits Units { get; }
        public IDictionary<string, object> ExtendedProperties { get; } = new Dictionary<string, object>();
    }
}

namespace NationalInstruments.DataTypes
{
    public static class NITypes
    {
        public static readonly Type DoubleAnalogWaveform = typeof(AnalogWaveform<double>);
    }
}

namespace NationalInstruments.DataManagement.SourceModel
{
    /// <summary>Keys of a waveform's extended properties.</summary>
    public static class WaveformMetadataKeys
    {
        public const string PlotMaximum = "NI_PlotMaximum";
        public const string PlotMinimum = "NI_PlotMinimum";
        public const string PlotColorARGB = "NI_PlotColorARGB";
        public const string BaseUnit = "NI_UnitDescription";
        public const string FormatFactoryIdentifier = "NI_FormatFactoryIdentifier";
        public const string FormatFactoryParameters = "NI_FormatFactoryParameters";
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>A closed range of values.</summary>
    public sealed class Range<T> where T : IComparable<T>
    {
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum { get; }
        public T Maximum { get; }
    }

    public static class Range
    {
        public static Range<T> Create<T>(T minimum, T maximum) where T : IComparable<T> => new Range<T>(minimum, maximum);
    }
}

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>A range with its units.</summary>
    public interface IRange
    {
        double Minimum { get; }
        double Maximum { get; }
        Units Units { get; }
    }

    public static class RangeFactory
    {
        private sealed class DoubleRange : IRange
        {
            public double Minimum { get; set; }
            public double Maximum { get; set; }
            public Units Units { get; set; }
        }

        public static IRange CreateDoubleRange(double minimum, double maximum, Units units) => new DoubleRange { Minimum = minimum, Maximum = maximum, Units = units };
    }

    public enum DoubleFormattingMode { SignificantDigits, DigitsOfPrecision, EngineeringUseSingleSISymbol }

    public enum MetricValueFormat { NoPrefix, Prefix }

    /// <summary>Formats values for display; it saves its settings to a configuration.</summary>
    public interface IValueFormatter : IConfigurationExchange
    {
    }

    public interface IMeasurementValueFormatter : IValueFormatter
    {
        string FormatValueWithUnit(double value, Controls.Primitives.ValuePresenterArgs args);
    }

    /// <summary>A value formatter that shows significant digits and the unit.</summary>
    public class ValueFormatter : IMeasurementValueFormatter
    {
        private readonly Func<IUnits> units;

        public ValueFormatter(DoubleFormattingMode formatMode, int significantDigits, bool removeTrailingZeros, IUnits unitsAccessor)
            : this(formatMode, significantDigits, removeTrailingZeros, () => unitsAccessor)
        {
        }

        internal ValueFormatter(DoubleFormattingMode formatMode, int significantDigits, bool removeTrailingZeros, Func<IUnits> units)
        {
            FormatMode = formatMode;
            SignificantDigits = significantDigits;
            RemoveTrailingZeros = removeTrailingZeros;
            this.units = units;
        }

        public DoubleFormattingMode FormatMode { get; private set; }
        public int SignificantDigits { get; private set; }
        public bool RemoveTrailingZeros { get; private set; }
        public IUnits Units => units();

        /// <summary>
        /// This stub formats with "G" and SignificantDigits only, so FormatMode and
        /// RemoveTrailingZeros do not affect the text. The framework's formatter uses them to pick
        /// the notation and to trim trailing zeros.
        /// </summary>
        public string FormatValueWithUnit(double value, Controls.Primitives.ValuePresenterArgs args)
        {
            var text = value.ToString("G" + SignificantDigits, args?.Culture ?? CultureInfo.InvariantCulture);
            return string.IsNullOrEmpty(Units?.Units) ? text : text + " " + Units.Units;
        }

        public ValueFormatter Duplicate() => new ValueFormatter(FormatMode, SignificantDigits, RemoveTrailingZeros, units);

        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            if (export)
            {
                container["Mode"] = FormatMode.ToString();
                container["SignificantDigits"] = SignificantDigits;
                container["RemoveTrailingZeros"] = RemoveTrailingZeros;
                return;
            }

            if (container["Mode"] != null)
                FormatMode = (DoubleFormattingMode)Enum.Parse(typeof(DoubleFormattingMode), container["Mode"].ToString());
            if (container["SignificantDigits"] != null)
                SignificantDigits = container["SignificantDigits"].ToObject<int>();
            if (container["RemoveTrailingZeros"] != null)
                RemoveTrailingZeros = container["RemoveTrailingZeros"].ToObject<bool>();
        }
    }

    public static class NumericValueFormatterFactory
    {
        /// <summary>
        /// minimumExponent is dropped in this stub; the framework's factory passes it on to the
        /// formatter it builds.
        /// </summary>
        public static ValueFormatter CreateDoubleValueFormatter(IUnits units, DoubleFormattingMode formatMode, int significantDigits, int minimumExponent, bool removeTrailingZeros)
            => new ValueFormatter(formatMode, significantDigits, removeTrailingZeros, units);
    }
}

namespace NationalInstruments.Controls.Primitives
{
    using NationalInstruments.InstrumentFramework;

    /// <summary>A formatter of doubles with a fixed unit.</summary>
    public sealed class DoubleValueFormatter : ValueFormatter
    {
        /// <summary>
        /// This stub drops minimumExponent and metricValueFormat, so a Prefix format gives the same
        /// text as NoPrefix. The framework's formatter uses them for the exponent and the SI
        /// prefix.
        /// </summary>
        public DoubleValueFormatter(DoubleFormattingMode formatMode, int significantDigits, bool removeTrailingZeros, IUnits unitsAccessor, int minimumExponent = -1, MetricValueFormat metricValueFormat = MetricValueFormat.NoPrefix)
            : base(formatMode, significantDigits, removeTrailingZeros, unitsAccessor)
        {
        }

        public new DoubleValueFormatter Duplicate() => new DoubleValueFormatter(FormatMode, SignificantDigits, RemoveTrailingZeros, Units);
    }
}

namespace NationalInstruments.Controls.Primitives
{
    public sealed class ValuePresenterArgs
    {
        public ValuePresenterArgs(object context, CultureInfo culture)
        {
            Context = context;
            Culture = culture;
        }

        public object Context { get; }
        public CultureInfo Culture { get; }
    }
}
