namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
    using System.Collections.Generic;

    /// <summary>
    /// Factory to create sensor configurations.
    /// </summary>
    internal interface ISensorFactory
    {
        /// <summary>
        /// Gets the type of the sensor.
        /// </summary>
        SensorType SensorType { get; }

        /// <summary>
        /// Gets the UI information.
        /// </summary>
        UIInformation UIInformation { get; }

        /// <summary>
        /// Creates the sensor configuration.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities instance.</param>
        SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities);

        /// <summary>
        /// Creates the composite sensor capabilities.
        /// </summary>
        /// <param name="sensorCapabilitiesList">The sensor capabilities list.</param>
        ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<ISensorCapabilities> sensorCapabilitiesList);
    }
}
