using NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Microphone.Internal;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Microphone
{
    /// <summary>
    /// Defines sensor capabilities for sources that acquire data from a microphone. These attributes represent the set of valid
    /// values for each attribute for the microphone. Sensor capabilities also dictate the default values and exclusion rules.
    /// </summary>
    public sealed class SensorCapabilities : Iepe.SensorCapabilities, ISensorCapabilities
    {
        /// <summary>
        /// The default sensitivity to use for the microphone.
        /// </summary>
        public const double DefaultSensorSensitivity = 25;

        /// <summary>
        /// The default sensor bandwidth to use for the microphone.
        /// </summary>
        private readonly double defaultSensorBandwidth = 20e3;

        /// <summary>
        /// Initializes a new instance of the SensorCapabilities class.
        /// </summary>
        /// <param name="sources">Specifies the sources of the microphone.</param>
        /// <param name="units">Specifies that a physical quantity is associated with the microphone.</param>
        /// <param name="supportedIepeExcitationSources">Specifies which existing IEPE excitation sources are supported with the microphone.</param>
        /// <param name="supportedIepeExcitationCurrentValues">Specifies the list of all possible current values supported for the <paramref name="supportedIepeExcitationSources"/></param>
        public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units, IEnumerable<ExcitationSource> supportedIepeExcitationSources, IEnumerable<double> supportedIepeExcitationCurrentValues)
            : base(SensorType.Microphone, sources, units, supportedIepeExcitationSources, supportedIepeExcitationCurrentValues)
        {
            // Every instance starts at the 20 kHz default; SensorBandwidth can be changed
            // afterwards.
            SensorBandwidth = defaultSensorBandwidth;
        }

        /// <summary>
        /// Gets the default sensor parameters for the microphone.
        /// </summary>
        public static SensorParameters DefaultSensorParameters => new SensorParameters();

        /// <summary>
        /// Gets or sets the sensor bandwidth limit.
        /// </summary>
        public double SensorBandwidth
        {
            get;
            set;
        }

        /// <inheritdoc />
        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // Assumes the source capabilities implement the IEPE ISourceCapabilities; anything
            // else throws InvalidCastException.
            var ranges = ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters);
            // Takes the last range listed; the source is expected to put the widest range last. An
            // empty list throws InvalidOperationException.
            return ranges.Last();
        }

        /// <inheritdoc />
        public double GetSensorBandwidth(string source)
        {
            return SensorBandwidth;
        }
    }
}
