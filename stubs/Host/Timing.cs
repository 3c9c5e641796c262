// Stand-in for the host application's framework (not the real framework): sample timing of an
// acquisition (finite or continuous, rate, samples, poll interval).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>What a trigger asks of the timing.</summary>
    public interface IAutoManageTimingConstraints
    {
        Timing.TimingMode? RequiredTimingMode { get; }
        long? RequiredSampleCount { get; }
        Timing.TimingType? RequiredTimingType { get; }
    }
}

namespace NationalInstruments.InstrumentFramework.Timing
{
    public enum Direction { Input, Output }

    public enum TimingMode { NSamples, Continuous, ConstantSampleCount = NSamples }

    public enum TimingType { None, SampleClock, OnDemand }

    /// <summary>The timing the driver was given, handed back to it on a read.</summary>
    public interface ITimingOperations
    {
        TimingMode TimingMode { get; }
        double SampleRate { get; }
        long SampleCount { get; }
    }

    public interface IDeviceCapabilities
    {
        TimingType DefaultSampleTimingType { get; }
        IEnumerable<TimingType> SupportedTimingTypes(IEnumerable<IChannel> channels);
        double GetPollInterval(string source);
    }

    public interface IDriverOperations
    {
        bool IsDone { get; }
        void ConfigureTiming(ITimingOperations timingOperations);
        ITimingOperations QueryTiming();
    }

    /// <summary>The timing settings of an instrument.</summary>
    public sealed class TimingConfiguration : IConfigurationExchange, ITimingOperations
    {
        private const double DefaultPollInterval = 0.1;
        private readonly IDeviceCapabilities deviceCapabilities;
        private IDriverOperations configuredDriverOperations;

        public TimingConfiguration(IInstrumentNotificationCollection notificationCollection, IDeviceCapabilities deviceCapabilities, Direction direction, IList<TimingMode> supportedTimingModes)
        {
            this.deviceCapabilities = deviceCapabilities;
            Direction = direction;
            TimingMode = AttributeFactory.CreateEnumCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.StartStop, new HelpSource(this, nameof(TimingMode)),
                supportedTimingModes.Distinct().ToDictionary(mode => mode, mode => mode.ToString()), InstrumentFramework.Timing.TimingMode.Continuous);
            SampleRate = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.StartStop, new HelpSource(this, nameof(SampleRate)),
                UnitsFactory.CreateMetricUnits(Units.Hertz), 1e-3, 1e7, 1000);
            SampleCount = AttributeFactory.CreateIntegerAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.StartStop, new HelpSource(this, nameof(SampleCount)),
                UnitsFactory.CreateIntegerUnits(Units.Samples), 1, int.MaxValue, 1000);
        }

        public Direction Direction { get; }
        public IEnumAttribute<TimingMode> TimingMode { get; }
        public IDoubleAttribute SampleRate { get; }
        public IIntegerAttribute SampleCount { get; }
        public ITimingOperations TimingOperations => this;
        public double PollInterval { get; private set; } = DefaultPollInterval;

        TimingMode ITimingOperations.TimingMode => TimingMode.CurrentValue;
        double ITimingOperations.SampleRate => SampleRate.CurrentValue;
        long ITimingOperations.SampleCount => SampleCount.CurrentValue;

        /// <summary>Samples per read: all of a finite acquisition, or a poll interval's worth of a continuous one.</summary>
        public int ActiveSampleCount => TimingMode.CurrentValue == InstrumentFramework.Timing.TimingMode.NSamples
            ? (int)SampleCount.CurrentValue
            : Math.Max(1, (int)Math.Round(SampleRate.CurrentValue * PollInterval));

        /// <summary>The longest poll interval of the channels' devices.</summary>
        public double GetPollInterval(IEnumerable<IChannel> channels)
        {
            var intervals = channels.Select(c => deviceCapabilities.GetPollInterval(c.Source.CurrentValue)).ToList();
            return intervals.Any() ? intervals.Max() : DefaultPollInterval;
        }

        public void UpdateChannelDependentAttributes(IDriverOperations driverOperations, IEnumerable<IChannel> channels, IEnumerable<IAutoManageTimingConstraints> constraints)
        {
            foreach (var constraint in constraints)
            {
                if (constraint.RequiredTimingMode.HasValue)
                    TimingMode.CurrentValue = constraint.RequiredTimingMode.Value;
                if (constraint.RequiredSampleCount.HasValue && SampleCount.CurrentValue < constraint.RequiredSampleCount.Value)
                    SampleCount.CurrentValue = constraint.RequiredSampleCount.Value;
            }
        }

        public void Configure(IDriverOperations driverOperations, IEnumerable<IChannel> channels, double pollInterval, IEnumerable<IAutoManageTimingConstraints> constraints)
        {
            UpdateChannelDependentAttributes(driverOperations, channels, constraints);
            PollInterval = pollInterval;
            configuredDriverOperations = driverOperations;
            driverOperations.ConfigureTiming(this);
        }

        /// <summary>Reads back the timing the driver was last configured with.</summary>
        public void Query()
        {
            var timing = configuredDriverOperations?.QueryTiming();
            if (timing == null)
                return;
            TimingMode.CurrentValue = timing.TimingMode;
            SampleRate.CurrentValue = timing.SampleRate;
            SampleCount.CurrentValue = timing.SampleCount;
        }

        public IEnumerable<IAttribute> CollectSynchronizedAttributes() => new IAttribute[] { TimingMode, SampleRate, SampleCount };

        public IEnumerable<IAttribute> GetAttributesCausingLayoutChange() => new IAttribute[] { TimingMode };

        public IEnumerable<IViewModelAttribute> CreateConfigurationPaneViewModelAttributesForDocument(IInstrument instrument)
        {
            var group = ViewModelAttributeFactory.CreateGroupViewModelAttribute("Timing", true, false, null, new HelpSource(this, "TimingGroup"));
            group.Children = new IViewModelAttribute[]
            {
                TimingMode.CreateEnumViewModelAttribute(instrument, group, "Acquisition mode"),
                SampleRate.CreateDoubleViewModelAttribute(instrument, group, "Rate"),
                SampleCount.CreateIntegerViewModelAttribute(instrument, group, "Samples"),
            };
            return new[] { group };
        }

        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            lexicon.ExchangeConfiguration(container, "Mode", TimingMode, export);
            lexicon.ExchangeConfiguration(container, "Rate", SampleRate, export);
            lexicon.ExchangeConfiguration(container, "Samples", SampleCount, export);
        }
    }
}
