using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Displacement.Internal
{
    /// <summary>
    /// Provides the sensor capabilities used to configure a Displacement channel.
    /// </summary>
    internal class CompositeSensorCapabilities : AnalogInput.Internal.CompositeSensorCapabilities, ISensorCapabilities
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
        /// Gets the default voltage used when configuring sensor excitation.
        /// </summary>
        /// <param name="source">Source of the channel.</param>
        /// <returns>
        /// Default voltage used when configuring sensor excitation.
        /// </returns>
        public double GetDefaultExcitationVoltage(string source)
        {
            // Every method here picks the first capabilities entry whose sources contain the given
            // source. If none match, First throws InvalidOperationException; if several match, the
            // earlier entry in the list wins. The cast throws InvalidCastException when that entry
            // is not a displacement capabilities object.
            return ((ISensorCapabilities)SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(source)))
                .GetDefaultExcitationVoltage(source);
        }

        /// <summary>
        /// Gets the default frequency used when configuring sensor excitation.
        /// </summary>
        /// <param name="source">Source of the channel.</param>
        /// <returns>
        /// Default frequency used when configuring sensor excitation.
        /// </returns>
        public double GetDefaultExcitationFrequency(string source)
        {
            // The same first-match dispatch applies here, so the default frequency follows that
            // entry's choice.
            return ((ISensorCapabilities)SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(source)))
                .GetDefaultExcitationFrequency(source);
        }

        /// <summary>
        /// Gets the default source of excitation for the sensor.
        /// </summary>
        /// <param name="source">Source of the channel.</param>
        /// <returns>
        /// Default source of excitation.
        /// </returns>
        public ExcitationSource GetDefaultExcitationSource(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(source)))
                .GetDefaultExcitationSource(source);
        }

        /// <summary>
        /// Gets the default wire mode of excitation for the sensor.
        /// </summary>
        /// <param name="source">Source of the channel.</param>
        /// <returns>
        /// Default wire mode of excitation.
        /// </returns>
        public ExcitationWireMode GetDefaultExcitationWireMode(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(source)))
                .GetDefaultExcitationWireMode(source);
        }

        /// <summary>
        /// Gets the supported sources of excitation for the sensor.
        /// </summary>
        /// <param name="source">Source of the channel.</param>
        /// <returns>
        /// Supported sources of excitation.
        /// </returns>
        public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
        {
            // The sequence is returned as given by the matching entry, and it may be lazy; callers
            // enumerate it more than once.
            return ((ISensorCapabilities)SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(source)))
                .GetSupportedExcitationSources(source);
        }

        /// <summary>
        /// Gets the supported voltages used when configuring sensor excitation.
        /// </summary>
        /// <param name="source">Source of the channel.</param>
        /// <returns>
        /// Supported voltages used when configuring sensor excitation.
        /// </returns>
        public IEnumerable<double> GetSupportedExcitationVoltages(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(source)))
                .GetSupportedExcitationVoltages(source);
        }

        /// <summary>
        /// Gets the supported wire modes of excitation for the sensor.
        /// </summary>
        /// <param name="source">Source of the channel.</param>
        /// <returns>
        /// Supported wire modes of excitation.
        /// </returns>
        public IEnumerable<ExcitationWireMode> GetSupportedExcitationWireModes(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(source)))
                .GetSupportedExcitationWireModes(source);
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

        /// <summary>
        /// Create a combined sensor capabilities list from multiple places with this sensor type in the device capabilities.
        /// </summary>
        /// <param name="sensorCapabilitiesList">list of sensor capabilities</param>
        /// <returns>
        /// List of supported sensor capabilities of a single instance of this sensor.
        /// </returns>
        internal static AnalogInput.ISensorCapabilities Create(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            // This factory is equivalent to the public constructor and is exposed through the base
            // ISensorCapabilities type.
            return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
