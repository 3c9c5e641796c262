using System.Linq;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Velocimeter
{
    /// <summary>
    /// Velocimeter Sensor Capabilities
    /// </summary>
    public sealed class SensorCapabilities : Iepe.SensorCapabilities, ISensorCapabilities
    {
        /// <summary>
        /// 0.1 V / IN/s from spec of a sensor.
        /// </summary>
        public const double DefaultSensorSensitivity = 3.937007874015748;


        /// <summary>
        /// Bandwidth of the velocimeter sensor.
        /// </summary>
        private readonly double defaultSensorBandwidth = 4000.0;


        /// <summary>
        /// Initializes a new instance of the <see cref="SensorCapabilities"/> class.
        /// </summary>
        /// <param name="sources">The sources.</param>
        /// <param name="units">The units</param>
        /// <param name="supportedIepeExcitationSources">The IEPE sources.</param>
        /// <param name="supportedIepeExcitationCurrentValues">The IEPE currents.</param>
        public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units, IEnumerable<ExcitationSource> supportedIepeExcitationSources, IEnumerable<double> supportedIepeExcitationCurrentValues)
            : base(SensorType.Velocimeter, sources, units, supportedIepeExcitationSources, supportedIepeExcitationCurrentValues)
        {
            // Every instance starts at 4000.0; the public setter lets the value be changed
            // afterwards.
            SensorBandwidth = defaultSensorBandwidth;
        }

        /// <summary>
        /// Gets the default Sensor parameters for the Velocimeter sensor.
        /// </summary>
        public new static SensorParameters DefaultSensorParameters => new SensorParameters();

        /// <summary>
        /// Gets or sets the SensorBandwidth
        /// </summary>
        public double SensorBandwidth { get; set; }


        /// <summary>
        /// Returns the maximum range.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities.</param>
        /// <param name="channelParameters">The channel capabilities.</param>
        /// <param name="sensorParameters">The sensor parameters.</param>
        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters) =>
            ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters).Last();

        /// <summary>
        /// Gets the sensor bandwidth.
        /// </summary>
        /// <param name="source">The source.</param>
        public double GetSensorBandwidth(string source) => SensorBandwidth;
    }
}
