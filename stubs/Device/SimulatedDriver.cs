// Stand-in for the DAQ driver (not a real driver): keeps what it is configured with, gives it back
// on query, and reads samples it generates for the channels in the task.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.AnalogInput.Advanced;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers;
using NationalInstruments.InstrumentFramework.Timing;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    /// <summary>Hands the simulated driver to the host.</summary>
    public sealed class SimulatedDriverFactory : IDriverFactory
    {
        public SimulatedDriverOperations LastDriverOperations { get; private set; }

        public InstrumentFramework.IDriverOperations CreateDriverOperations(IDeviceManager deviceManager) => LastDriverOperations = new SimulatedDriverOperations(deviceManager);
        public INameValidator CreateNameValidator() => new NameValidator();
        public IDriverAttributeFactory CreateDriverAttributeFactory() => new DriverAttributeFactory();
    }

    /// <summary>What the driver keeps of one channel.</summary>
    public sealed class SimulatedChannel
    {
        public AnalogInput.IChannelParameters ChannelParameters { get; set; }
        public ISensorParameters SensorParameters { get; set; }
        public IScaleParameters ScaleParameters { get; set; }
        public double? RangeMinimum { get; set; }
        public double? RangeMaximum { get; set; }
    }

    public sealed class SimulatedDriverOperations : AnalogInput.IDriverOperations
    {
        private readonly Dictionary<string, SimulatedChannel> channels = new Dictionary<string, SimulatedChannel>();
        private ITimingOperations timing;
        private long samplesRead;

        public SimulatedDriverOperations(IDeviceManager deviceManager)
        {
            DeviceManager = deviceManager;
            StartTriggerOperations = new SimulatedTriggerOperations(false);
            ReferenceTriggerOperations = new SimulatedTriggerOperations(true);
        }

        public IDeviceManager DeviceManager { get; }
        public ITriggerOperations StartTriggerOperations { get; }
        public ITriggerOperations ReferenceTriggerOperations { get; }
        public IReadOnlyDictionary<string, SimulatedChannel> Channels => channels;
        public bool Running { get; private set; }
        public bool IsDone { get; private set; }
        public IEnumerable<string> AvailableSensors => channels.Keys.ToList();

        private SimulatedChannel Channel(string name) => channels.TryGetValue(name, out var channel) ? channel : throw new ArgumentException($"The task has no channel {name}.");

        public void QuerySensor(string sensor, out bool enabled, out SensorType sensorType)
        {
            var channel = Channel(sensor);
            enabled = channel.ChannelParameters.Enabled;
            sensorType = channel.SensorParameters.SensorType;
        }

        public void ConfigureSensor(AnalogInput.IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation)
            => ConfigureSensor(channelParameters, sensorParameters, null, updateInformation);

        public void ConfigureSensor(AnalogInput.IChannelParameters channelParameters, ISensorParameters sensorParameters, IScaleParameters scaleParameters, IUpdateInformation updateInformation)
        {
            if (DeviceManager.GetDeviceCapabilitiesForSource(channelParameters.Source) is not SimulatedDevice device || device.FamilyOf(sensorParameters.SensorType) == null)
                throw new NotSupportedException($"{channelParameters.Source} cannot measure {sensorParameters.SensorType}.");
            // One channel per physical source: a channel renamed on its source replaces its old name.
            var previousName = channels.FirstOrDefault(c => c.Value.ChannelParameters.Source == channelParameters.Source).Key;
            if (previousName != null)
                channels.Remove(previousName);
            channels[channelParameters.Name] = new SimulatedChannel { ChannelParameters = device.FamilyOf(sensorParameters.SensorType).Coerce(device, channelParameters, sensorParameters), SensorParameters = sensorParameters, ScaleParameters = scaleParameters };
        }

        public void QuerySensor(string sensorName, SensorType sensorType, out AnalogInput.IChannelParameters channelParameters, out ISensorParameters sensorParameters)
            => QuerySensor(sensorName, sensorType, out channelParameters, out sensorParameters, out _);

        public void QuerySensor(string sensorName, SensorType sensorType, out AnalogInput.IChannelParameters channelParameters, out ISensorParameters sensorParameters, out IScaleParameters scaleParameters)
        {
            var channel = Channel(sensorName);
            channelParameters = channel.ChannelParameters;
            sensorParameters = channel.SensorParameters;
            scaleParameters = channel.ScaleParameters;
        }

        public void ConfigureSensorRange(AnalogInput.IChannelParameters channelParameters, double minimum, double maximum)
        {
            var channel = Channel(channelParameters.Name);
            channel.RangeMinimum = minimum;
            channel.RangeMaximum = maximum;
        }

        /// <summary>The voltage the source's bridge gives at rest with the configured excitation (see <see cref="SimulatedBridge"/>).</summary>
        public void PerformNullOffsetCalibration(string sensor, out double initialVoltage)
            => initialVoltage = SimulatedBridge.Of(Channel(sensor)).InitialVoltage();

        /// <summary>
        /// Shunts the element of the source's bridge with the resistance and returns the gain that
        /// brings the measured change to the one the shunt gives on a bridge of the configured
        /// nominal resistance (see <see cref="SimulatedBridge"/>).
        /// </summary>
        public void PerformShuntCalibration(string sensor, SensorType sensorType, double shuntCalibrationResistance, ShuntElementLocation shuntElementLocation, out double gainAdjustment)
        {
            var channel = Channel(sensor);
            if (channel.SensorParameters.SensorType != sensorType)
                throw new ArgumentException($"{sensor} measures {channel.SensorParameters.SensorType}, not {sensorType}.", nameof(sensorType));
            gainAdjustment = SimulatedBridge.Of(channel).GainAdjustment(shuntCalibrationResistance, shuntElementLocation);
        }

        /// <summary>The fastest the simulated device samples.</summary>
        public const double MaximumSampleRate = 250e3;

        public void ConfigureTiming(ITimingOperations timingOperations)
        {
            if (timingOperations.SampleRate > MaximumSampleRate)
                throw new ArgumentOutOfRangeException(nameof(timingOperations), $"The device samples at {MaximumSampleRate} S/s at most.");
            timing = new SimulatedTiming(timingOperations.TimingMode, timingOperations.SampleRate, timingOperations.SampleCount);
        }
        public ITimingOperations QueryTiming() => timing;

        public void ClearConfiguration()
        {
            channels.Clear();
            timing = null;
        }

        /// <summary>
        /// Start only marks the task running in this stub, and no start or reference trigger stored
        /// in the trigger operations is armed or waited on. A real DAQ driver holds acquisition
        /// until its configured trigger fires.
        /// </summary>
        public void Start()
        {
            Running = true;
            IsDone = false;
            samplesRead = 0;
        }

        public void Stop() => Running = false;
        public void Abort() => Running = false;

        /// <summary>Each enabled channel reads the middle of its range plus a ramp of a thousandth of the range a sample.</summary>
        public void Read(ITimingOperations timingOperations, long sampleCount, out string[] sensors, out DateTime[] startTimes, out double[] sampleIntervalsInSeconds, out double[][] samples)
        {
            if (!Running)
                throw new InvalidOperationException("The task is not running.");
            var enabled = channels.Where(c => c.Value.ChannelParameters.Enabled).ToList();
            double dt = 1 / timingOperations.SampleRate;
            var start = DateTime.UtcNow;
            sensors = enabled.Select(c => c.Key).ToArray();
            startTimes = enabled.Select(c => start).ToArray();
            sampleIntervalsInSeconds = enabled.Select(c => dt).ToArray();
            samples = enabled.Select(c => Generate(c.Value, sampleCount)).ToArray();
            samplesRead += sampleCount;
            IsDone = timingOperations.TimingMode == TimingMode.NSamples && samplesRead >= timingOperations.SampleCount;
        }

        private double[] Generate(SimulatedChannel channel, long count)
        {
            double minimum = channel.RangeMinimum ?? channel.SensorParameters.Minimum, maximum = channel.RangeMaximum ?? channel.SensorParameters.Maximum;
            bool bounded = !double.IsInfinity(minimum) && !double.IsInfinity(maximum);
            double middle = bounded ? (minimum + maximum) / 2 : 0, step = bounded ? (maximum - minimum) / 1000 : 1e-3;
            return Enumerable.Range(0, (int)count).Select(k => middle + step * ((samplesRead + k) % 100)).ToArray();
        }

        internal static int SourceIndex(string source) => int.TryParse(new string(source.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray()), out var index) ? index : 0;

        private sealed class SimulatedTiming : ITimingOperations
        {
            public SimulatedTiming(TimingMode mode, double rate, long count)
            {
                TimingMode = mode;
                SampleRate = rate;
                SampleCount = count;
            }

            public TimingMode TimingMode { get; }
            public double SampleRate { get; }
            public long SampleCount { get; }
        }
    }

    /// <summary>Keeps the trigger each type was last configured with; a type never configured answers with the device's defaults and no source.</summary>
    public sealed class SimulatedTriggerOperations : ITriggerOperations
    {
        /// <summary>The fewest pretrigger samples the device takes.</summary>
        public const long MinimumPretriggerSamples = 2;

        private readonly Dictionary<TriggerType, ITriggerParameters> triggers = new Dictionary<TriggerType, ITriggerParameters>();
        private readonly bool reference;

        public SimulatedTriggerOperations(bool reference) => this.reference = reference;

        public TriggerType ConfiguredTriggerType { get; private set; } = TriggerType.None;

        public void ConfigureTrigger(TriggerType triggerType, ITriggerParameters triggerParameters)
        {
            ConfiguredTriggerType = triggerType;
            triggers[triggerType] = triggerParameters;
        }

        public void QueryTrigger(TriggerType triggerType, out ITriggerParameters triggerParameters)
        {
            if (!triggers.TryGetValue(triggerType, out triggerParameters))
                triggerParameters = Unconfigured(triggerType);
        }

        private ITriggerParameters Unconfigured(TriggerType triggerType)
        {
            switch (triggerType)
            {
                case TriggerType.AnalogEdge:
                    return reference ? new AnalogInput.Triggers.Analog.Edge.Reference.TriggerParameters(string.Empty, TriggerEdge.Rising, 0, MinimumPretriggerSamples)
                        : new AnalogInput.Triggers.Analog.Edge.TriggerParameters(string.Empty, TriggerEdge.Rising, 0);
                case TriggerType.AnalogWindow:
                    return new AnalogInput.Triggers.Analog.Window.TriggerParameters(string.Empty, TriggerWindowCondition.Entering, 0, 0);
                case TriggerType.DigitalEdge:
                    return reference ? new AnalogInput.Triggers.Digital.Edge.Reference.TriggerParameters(string.Empty, TriggerEdge.Rising, MinimumPretriggerSamples)
                        : new AnalogInput.Triggers.Digital.Edge.TriggerParameters(string.Empty, TriggerEdge.Rising);
                case TriggerType.Time:
                    return new AnalogInput.Triggers.Time.TriggerParameters(DateTime.MinValue);
                default:
                    return new BaseTriggerParameters(string.Empty);
            }
        }

        public void QueryTriggerType(out TriggerType startTriggerType) => startTriggerType = ConfiguredTriggerType;
    }
}
