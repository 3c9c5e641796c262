/*
 * Describes what an accelerometer IEPE sensor supports, fixing the sensor type and holding one
 * adjustable bandwidth that starts at 4000.0.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Accelerometer
{
    public sealed class SensorCapabilities : NationalInstruments.InstrumentFramework.AnalogInput.Iepe.SensorCapabilities, ISensorCapabilities
    {
        public SensorCapabilities(IEnumerable<string>            sources,
                                  IEnumerable<Units>             units,
                                  IEnumerable<ExcitationSource>  supportedIepeExcitationSources,
                                  IEnumerable<double>            supportedIepeExcitationCurrentValues)
            : base(SensorType.Accelerometer,
                   sources,
                   units,
                   supportedIepeExcitationSources,
                   supportedIepeExcitationCurrentValues)
        {
            // Instance field initializers run before the base constructor, so
            // defaultSensorBandwidth already holds 4000.0 here.
            SensorBandwidth = defaultSensorBandwidth;
        }

        /// <summary>
        /// Each read builds a new default parameters object.
        /// </summary>
        public static SensorParameters DefaultSensorParameters => new SensorParameters();

        public double SensorBandwidth { get; set; }

        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters,
            ISensorParameters sensorParameters)
        {
            // Takes the last range the device lists for this source and sensor; Last throws on an
            // empty list, and the cast throws if the source capabilities are of another type.
            return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source))
                                     .RangesForSensor(channelParameters, sensorParameters)
                                     .Last();
        }

        public double GetSensorBandwidth(string source)
        {
            // The source is ignored, so one bandwidth covers every source.
            return SensorBandwidth;
        }

        public const double DefaultSensorSensitivity = 100.0;
        private readonly double defaultSensorBandwidth = 4000.0;
    }
}
