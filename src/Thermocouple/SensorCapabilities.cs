#pragma warning disable 419 //Filtering out the cref warning for undefined B# references
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermocouple
{
    /// <summary>
    /// Provides access to the capabilities of an <see cref="SensorType.Thermocouple"/> sensor.
    /// </summary>
    public sealed class SensorCapabilities : NationalInstruments.InstrumentFramework.AnalogInput.SensorCapabilities, ISensorCapabilities
    {
        /// <summary>
        /// The default thermocouple type.
        /// </summary>
        public const ThermocoupleType DefaultThermocoupleType = ThermocoupleType.J;

        /// <summary>
        /// The default cold-junction compensation source.
        /// </summary>
        public const CjcSource DefaultCjcSource = CjcSource.BuiltIn;

        /// <summary>
        /// The default cold-junction compensation constant temperature in Celsius.
        /// </summary>
        public const double DefaultCjcConstantTemperature = 27.0;

        /// <summary>
        /// Each capability is one shared value for the whole sensor; the per-source getters below
        /// ignore their source argument.
        /// </summary>
        private readonly IEnumerable<ThermocoupleType> supportedThermocoupleTypes;
        private readonly IEnumerable<CjcSource> supportedCjcSources;
        private readonly IRange defaultRange;

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorCapabilities"/> class.
        /// </summary>
        /// <param name="sources">
        /// The source terminals that are supported by a sensor.
        /// </param>
        /// <param name="units">
        /// The measurement units supported by the sensor.
        /// The first entry is the default units for the sensor parameters constructor in <see cref="SensorParameters"/>.
        /// </param>
        /// <param name="supportedThermocoupleTypes">
        /// The supported thermocouple types.
        /// </param>
        /// <param name="supportedCjcSources">
        /// The supported cold-junction sources.
        /// </param>
        /// <param name="defaultRange">
        /// The default input range.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Null is valid. Perf.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Null is valid. Perf.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Null is valid. Perf.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Null is valid. Perf.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "Null is valid. Perf.")]
        public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units, IEnumerable<ThermocoupleType> supportedThermocoupleTypes, IEnumerable<CjcSource> supportedCjcSources, IRange defaultRange)
            : base(sources, units)
        {
            // All arguments may be null and are stored as they are, so the getters can return
            // null.
            this.supportedThermocoupleTypes = supportedThermocoupleTypes;
            this.supportedCjcSources = supportedCjcSources;
            this.defaultRange = defaultRange;
        }

        /// <summary>
        /// Gets the sensor parameters used by default.
        /// </summary>
        public static SensorParameters DefaultSensorParameters
        {
            get
            {
                // Returns a new instance on every call, so callers never share defaults. It uses
                // type J, the built-in CJC, a NaN constant temperature and an empty sensor source.
                return new SensorParameters();
            }
        }

        /// <summary>
        /// Gets the cold-junction compensation sources that are supported by the specified source.
        /// </summary>
        public IEnumerable<CjcSource> GetSupportedCjcSources(string source)
        {
            // Returns the same sequence for any source, including a source this sensor does not
            // support.
            return this.supportedCjcSources;
        }

        /// <summary>
        /// Gets the default input range of the specified source.
        /// </summary>
        public IRange GetDefaultRange(string source)
        {
            return this.defaultRange;
        }

        /// <summary>
        /// Gets the maximum input range of the specified channel and sensor.
        /// </summary>
        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // Takes the last range reported for the sensor as the maximum, so the ranges are
            // expected in ascending order. Throws if the list is empty.
            return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters).Last();
        }
    }
}
