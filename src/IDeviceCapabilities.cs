namespace NationalInstruments.InstrumentFramework.AnalogInput
{
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.AnalogInput.Triggers;

    /// <summary>
    /// Abstraction of the analog input device capabilities.
    /// </summary>
    public interface IDeviceCapabilities : InstrumentFramework.IDeviceCapabilities, Timing.IDeviceCapabilities
    {
        /// <summary>
        /// Gets the default sensor type.
        /// </summary>
        SensorType DefaultSensorType { get; }

        /// <summary>
        /// Gets the supported SensorTypes.
        /// </summary>
        IEnumerable<SensorType> SupportedSensorTypes { get; }

        /// <summary>
        /// Gets the collection of terminals.
        /// </summary>
        IEnumerable<string> Terminals { get; }

        /// <summary>
        /// Get supported sources for sensor type. Candidate input sources of the sensor.
        /// </summary>
        /// <param name="sensorType">The sensor type.</param>
        /// <returns>The supported sources.</returns>
        IEnumerable<string> GetSupportedSourcesForSensorType(SensorType sensorType);

        /// <summary>
        /// Gets the capabilties object for the sensor type.
        /// </summary>
        /// <param name="sensorType">The sensor type.</param>
        /// <param name="source">The source.</param>
        /// <returns>The sensor capabilities.</returns>
        ISensorCapabilities CapabilitiesForSensorType(SensorType sensorType, string source);

        /// <summary>
        /// If the Device Supports Triggering given the sources.
        /// </summary>
        /// <param name="sources">The sources.</param>
        /// <returns>True if it supports triggering given the sources.</returns>
        bool SupportsTriggering(IEnumerable<string> sources);

        /// <summary>
        /// Gets the reference digital triggers ports of the device.
        /// </summary>
        /// <param name="sources">The sources.</param>
        /// <returns>The collection of digital trigger ports in Reference packaged as string.</returns>
        IEnumerable<string> GetSupportedDigitalReferenceTerminals(IEnumerable<string> sources);

        /// <summary>
        /// Gets the start digital triggers ports of the device.
        /// </summary>
        /// <param name="sources">The sources.</param>
        /// <returns>The collection of digital trigger ports in Start packaged as string.</returns>
        IEnumerable<string> GetSupportedDigitalStartTerminals(IEnumerable<string> sources);

        /// <summary>
        /// Gets the analog triggers ports of the device.
        /// </summary>
        /// <param name="sources">The sources.</param>
        /// <returns>The collection of analog trigger ports packaged as string.</returns>
        IEnumerable<string> GetSupportedAnalogTerminals(IEnumerable<string> sources);

        /// <summary>
        /// If the Device Supports Time Triggers for the given sources.
        /// </summary>
        /// <param name="sources">The sources.</param>
        /// <returns>True if it supports Time Triggers for the given sources.</returns>
        bool SupportsTimeTriggers(IEnumerable<string> sources);

        /// <summary>
        /// If the Device Supports Analog Triggers for the given sources.
        /// </summary>
        /// <param name="sources">The sources.</param>
        /// <returns>True if it supports Analog Triggers for the given sources.</returns>
        bool SupportsAnalogTriggers(IEnumerable<string> sources);
    }
}
