using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Voltage
{
    /// <summary>
    /// Interface for Voltage-specific capabilities.
    /// </summary>
    public interface ISensorCapabilities : AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets the maximum range for the device.
        /// </summary>
        /// <param name="deviceCapabilities">Instrument capabilities of the device that is being queried.</param>
        /// <param name="channelParameters">Channel parameters used to determine if the device requires scaling for the Maximum BufferSize.</param>
        /// <param name="sensorParameters">Sensor parameters to determine the range based on optional configuration.</param>
        /// <returns>Maximum range of the device.</returns>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);

        /// <summary>
        /// Gets whether or not the specified source supports excitation configuration.
        /// </summary>
        /// <param name="source">The physical channel to query.</param>
        /// <returns>True if configuration is supported, false otherwise.</returns>
        bool SupportsExcitationConfiguration(string source);

        /// <summary>
        /// Gets the supported excitation sources.
        /// </summary>
        /// <param name="source">The physical channel to query.</param>
        /// <returns>All supported excitation sources.</returns>
        IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source);

        /// <summary>
        /// Gets the supported internal excitation values.
        /// </summary>
        /// <param name="source">The physical channel to query.</param>
        /// <returns>All supported internal excitation values.</returns>
        IEnumerable<double> GetSupportedInternalExcitationValues(string source);

        /// <summary>
        /// Gets the default internal excitation value for the sensor's source.
        /// </summary>
        /// <param name="source">The physical channel to query.</param>
        /// <returns>The default internal exeitation value.</returns>
        double GetDefaultInternalExcitationValue(string source);
    }
}
