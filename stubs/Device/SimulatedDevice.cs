// Stand-in for the DAQ driver and device (not a real driver): one simulated device with a few
// analog-input sources and PFI terminals. Its sensor families (SensorFamily subclasses in this
// assembly) build each sensor type's capabilities from the plug-in's public SensorCapabilities classes.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.Timing;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    public sealed class SimulatedDevice : AnalogInput.IDeviceCapabilities
    {
        public const double PollInterval = 0.1;

        private static readonly IReadOnlyList<SensorFamily> Families = typeof(SensorFamily).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && typeof(SensorFamily).IsAssignableFrom(t))
            .Select(t => (SensorFamily)Activator.CreateInstance(t)).ToList();

        private readonly List<SimulatedSource> sources;

        public SimulatedDevice(string name = "Dev1", int sourceCount = 4, string chassisOrParentName = null)
        {
            DeviceName = name;
            ChassisOrParentName = chassisOrParentName;
            sources = Enumerable.Range(0, sourceCount).Select(i => new SimulatedSource(this, $"{name}/ai{i}")).ToList();
        }

        public string DeviceName { get; }
        public string ChassisOrParentName { get; }
        public IEnumerable<string> Sources => sources.Select(s => s.Source).ToList();
        public IEnumerable<InstrumentFramework.ISourceCapabilities> SourceCapabilities => sources;
        public SensorType DefaultSensorType => SensorType.Voltage;
        public IEnumerable<SensorType> SupportedSensorTypes => Families.SelectMany(f => f.SensorTypes).ToList();

        /// <summary>Unqualified terminals; the plug-in puts the device name in front.</summary>
        public IEnumerable<string> Terminals => Enumerable.Range(0, 4).Select(i => $"/PFI{i}").ToList();

        public bool SupportsTimeTriggers { get; set; } = true;

        internal SensorFamily FamilyOf(SensorType sensorType) => Families.FirstOrDefault(f => f.SensorTypes.Contains(sensorType));

        public IEnumerable<string> GetSupportedSourcesForSensorType(SensorType sensorType) => FamilyOf(sensorType) == null ? Enumerable.Empty<string>() : Sources;

        public AnalogInput.ISensorCapabilities CapabilitiesForSensorType(SensorType sensorType, string source)
            => FamilyOf(sensorType)?.CreateCapabilities(sensorType, new[] { source }.Where(Sources.Contains)) ?? new DefaultSensorCapabilities();

        private bool Owns(IEnumerable<string> channelSources) => channelSources.All(Sources.Contains);

        public bool SupportsTriggering(IEnumerable<string> channelSources) => Owns(channelSources);
        public IEnumerable<string> GetSupportedDigitalReferenceTerminals(IEnumerable<string> channelSources) => Terminals;
        public IEnumerable<string> GetSupportedDigitalStartTerminals(IEnumerable<string> channelSources) => Terminals;
        public IEnumerable<string> GetSupportedAnalogTerminals(IEnumerable<string> channelSources) => new[] { "/APFI0" }.Concat(Sources.Select(s => s.Substring(DeviceName.Length))).ToList();
        bool AnalogInput.IDeviceCapabilities.SupportsTimeTriggers(IEnumerable<string> channelSources) => SupportsTimeTriggers;
        public bool SupportsAnalogTriggers(IEnumerable<string> channelSources) => true;

        public TimingType DefaultSampleTimingType => TimingType.SampleClock;
        public IEnumerable<TimingType> SupportedTimingTypes(IEnumerable<IChannel> channels) => new[] { TimingType.SampleClock };
        public double GetPollInterval(string source) => PollInterval;

        /// <summary>The device's entry in a device manager.</summary>
        public DeviceInformation CreateDeviceInformation(DeviceType deviceType = DeviceType.All)
            => new DeviceInformation(DeviceName, "Simulated DAQ", deviceType, this, ChassisOrParentName);
    }

    /// <summary>One analog-input source of the simulated device.</summary>
    public sealed class SimulatedSource : AnalogInput.ISourceCapabilities
    {
        private readonly SimulatedDevice device;

        public SimulatedSource(SimulatedDevice device, string source)
        {
            this.device = device;
            Source = source;
        }

        public string Source { get; }

        public IEnumerable<TerminalConfiguration> SupportedTerminalConfigurations => new[] { TerminalConfiguration.Differential, TerminalConfiguration.Rse, TerminalConfiguration.Nrse };

        private SensorFamily Family(ISensorParameters sensorParameters) => device.FamilyOf(sensorParameters.SensorType) ?? throw new NotSupportedException(sensorParameters.SensorType.ToString());

        public IEnumerable<IRange> RangesForSensor(AnalogInput.IChannelParameters channelParameters, ISensorParameters sensorParameters) => Family(sensorParameters).Ranges(sensorParameters);
        public Coupling DefaultCouplingForSensor(AnalogInput.IChannelParameters channelParameters, ISensorParameters sensorParameters) => Family(sensorParameters).DefaultCoupling;
        public IEnumerable<Coupling> SupportedCouplingsForSensor(AnalogInput.IChannelParameters channelParameters, ISensorParameters sensorParameters) => Family(sensorParameters).Couplings;
        public IEnumerable<double> GetDiscreteExcitationValuesForSensor(ISensorParameters sensorParameters) => Family(sensorParameters).ExcitationValues(sensorParameters);
        public double GetDefaultShuntValue(ISensorParameters sensorParameters) => Family(sensorParameters).DefaultShuntValue;
        public IEnumerable<ShuntLocation> GetSupportedShuntLocations(ISensorParameters sensorParameters) => Family(sensorParameters).ShuntLocations;
        public IEnumerable<double> GetShuntCalibrationResistancesForSensor(ISensorParameters sensorParameters) => Family(sensorParameters).ShuntCalibrationResistances;
        public IEnumerable<ShuntCalibrationSource> GetShuntCalibrationSourcesForSensor(ISensorParameters sensorParameters) => Family(sensorParameters).ShuntCalibrationSources;
        public IEnumerable<ExcitationSource> GetSupportedCurrentExcitationSourcesForSensor(ISensorParameters sensorParameters) => Family(sensorParameters).CurrentExcitationSources;
    }

    /// <summary>
    /// What the device offers for one family of sensor types: their capabilities and what a source
    /// says of them. Each family is its own file; the device finds them by reflection.
    /// </summary>
    public abstract class SensorFamily
    {
        public abstract IEnumerable<SensorType> SensorTypes { get; }
        public abstract AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources);

        /// <summary>The input ranges in the sensor's units, smallest first.</summary>
        public abstract IEnumerable<IRange> Ranges(ISensorParameters sensorParameters);

        /// <summary>The value a channel of this sensor reads when nothing is connected: the middle of its range.</summary>
        public virtual double Reading(ISensorParameters sensorParameters)
            => double.IsInfinity(sensorParameters.Minimum) || double.IsInfinity(sensorParameters.Maximum) ? 0 : (sensorParameters.Minimum + sensorParameters.Maximum) / 2;

        /// <summary>The channel parameters as the device holds them: a value it does not offer becomes its default.</summary>
        public virtual AnalogInput.IChannelParameters Coerce(SimulatedDevice device, AnalogInput.IChannelParameters channelParameters, ISensorParameters sensorParameters) => channelParameters;

        public virtual Coupling DefaultCoupling => Coupling.DC;
        public virtual IEnumerable<Coupling> Couplings => new[] { Coupling.DC, Coupling.AC };
        public virtual IEnumerable<double> ExcitationValues(ISensorParameters sensorParameters) => Enumerable.Empty<double>();
        public virtual double DefaultShuntValue => 0;
        public virtual IEnumerable<ShuntLocation> ShuntLocations => Enumerable.Empty<ShuntLocation>();
        public virtual IEnumerable<double> ShuntCalibrationResistances => Enumerable.Empty<double>();
        public virtual IEnumerable<ShuntCalibrationSource> ShuntCalibrationSources => Enumerable.Empty<ShuntCalibrationSource>();
        public virtual IEnumerable<ExcitationSource> CurrentExcitationSources => Enumerable.Empty<ExcitationSource>();

        protected static IEnumerable<IRange> Symmetric(Units units, params double[] limits) => limits.Select(l => RangeFactory.CreateDoubleRange(-l, l, units)).ToList();
    }
}
