using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Current.Internal
{
    /// <summary>
    /// Provides the sensor capabilities used to configure a Current channel.
    /// </summary>
    internal sealed class CompositeSensorCapabilities : AnalogInput.Internal.CompositeSensorCapabilities, ISensorCapabilities
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeSensorCapabilities" /> class.
        /// </summary>
        /// <param name="sensorCapabilitiesList">List of sensor capabilities.</param>
        public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
            : base(sensorCapabilitiesList)
        {
        }

        /// <summary>
        /// Gets the supported shunt locations for this channel.
        /// </summary>
        /// <param name="deviceCapabilities">Capabilities of the device.</param>
        /// <param name="source">Source of the channel.</param>
        /// <param name="defaultLocation">Out parameter giving the default shunt location for this channel.</param>
        /// <returns>
        /// Collection of supported shunt locations.
        /// </returns>
        public IEnumerable<ShuntLocation> GetSupportedShuntLocations(IDeviceCapabilities deviceCapabilities, string source, out ShuntLocation defaultLocation)
        {
            // The first entry whose sources contain the given source handles the call. If there is
            // no match, First throws and defaultLocation is not assigned.
            return ((ISensorCapabilities)SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(source)))
                .GetSupportedShuntLocations(deviceCapabilities, source, out defaultLocation);
        }

        /// <summary>
        /// Gets the default shunt input value for the source.
        /// </summary>
        /// <param name="deviceCapabilities">Capabilities of the device.</param>
        /// <param name="source">Source of the channel.</param>
        /// <returns>
        /// Default shunt input value.
        /// </returns>
        public double GetDefaultShuntValue(IDeviceCapabilities deviceCapabilities, string source)
        {
            // The first-match rule applies here too, so overlapping sources resolve to the earlier
            // entry.
            return ((ISensorCapabilities)SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(source)))
                .GetDefaultShuntValue(deviceCapabilities, source);
        }

        /// <summary>
        /// Gets the maximum range for the specified context.
        /// </summary>
        /// <param name="deviceCapabilities">Capabilities of the device.</param>
        /// <param name="channelParameters">Channel parameters.</param>
        /// <param name="sensorParameters">Sensor parameters.</param>
        /// <returns>
        /// Maximum <see cref="IRange" /> supported by the channel for the specified context.
        /// </returns>
        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // Dispatch here uses the channel parameters' source rather than a separate source
            // argument.
            return ((ISensorCapabilities)SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(channelParameters.Source)))
                .GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
        }
    }
}
