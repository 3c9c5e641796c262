using NationalInstruments.InstrumentFramework.Resources;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Current
{
    /// <summary>
    /// Provides sensor capabilities for a current channel.
    /// </summary>
    public sealed class SensorCapabilities : AnalogInput.SensorCapabilities, ISensorCapabilities
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorCapabilities" /> class.
        /// </summary>
        /// <param name="sources">Collection of sources with current sensors.</param>
        /// <param name="units">Supported units for this channel.</param>
        public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units)
            : base(sources, units)
        {
        }

        /// <summary>
        /// Gets a new instance of SensorParameters that contains the default values for a current channel.
        /// </summary>
        public static SensorParameters DefaultSensorParameters
        {
            get
            {
                // A new default object is returned on every read, so callers cannot alter the
                // defaults seen by others.
                return new SensorParameters();
            }
        }

        /// <summary>
        /// Gets the default shunt input value for the source.
        /// </summary>
        /// <param name="deviceCapabilities">Capabilities of the device.</param>
        /// <param name="source">Source of the channel.</param>
        /// <returns>Default shunt input value.</returns>
        public double GetDefaultShuntValue(IDeviceCapabilities deviceCapabilities, string source)
        {
            // The cast throws InvalidCastException when the source's capabilities are not current
            // capabilities.
            return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(source)).GetDefaultShuntValue(DefaultSensorParameters);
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
            // The default location is the first supported one, so the order of the device's list
            // matters.
            var shuntLocations = ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(source)).GetSupportedShuntLocations(DefaultSensorParameters);
            // First throws InvalidOperationException when the source supports no shunt locations.
            defaultLocation = shuntLocations.First();
            return shuntLocations;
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
            // The last range listed is taken as the maximum, which assumes the device lists ranges
            // in ascending order. An empty list makes Last throw.
            return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters).Last();
        }
    }
}
