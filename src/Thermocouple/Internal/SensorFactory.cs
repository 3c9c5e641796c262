/*
 * Serves as the thermocouple entry point for the analog-input sensor framework. It holds one fixed
 * UI descriptor, reports the sensor type from that descriptor, and creates thermocouple sensor
 * configurations and composite capabilities on request.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermocouple.Internal
{
    using System.Collections.Generic;
    using Resources;

    internal sealed class SensorFactory : ISensorFactory
    {
        /// <summary>
        /// One descriptor per factory, created once and given to every configuration this factory
        /// creates.
        /// </summary>
        private readonly UIInformation uiInformation = new UIInformation(
            AnalogInput.SensorType.Thermocouple,
            SensorGroup.Temperature,
            Images.Thermocouple_16x16,
            Strings.ThermocoupleSensor,
            Strings.Thermocouple,
            false);

        /// <summary>
        /// Gets the SensorType
        /// </summary>
        public SensorType SensorType
        {
            get
            {
                // The sensor type comes from the descriptor's Function, so it always matches the
                // thermocouple type given in the initializer.
                return uiInformation.Function;
            }
        }

        /// <summary>
        /// Gets the UI information
        /// </summary>
        public UIInformation UIInformation
        {
            get
            {
                return uiInformation;
            }
        }

        /// <summary>
        /// Creates the sensorConfiguration
        /// </summary>
        /// <param name="deviceCapabilities">Device Capabilities</param>
        /// <returns>The sensorConfiguration</returns>
        public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
        {
            // Each call returns a new configuration with freshly created attributes, all sharing
            // this factory's UI descriptor.
            return new SensorConfiguration(deviceCapabilities, UIInformation);
        }

        /// <summary>
        /// Creates compositeSensorCapabilities
        /// </summary>
        /// <param name="sensorCapabilitiesList">enumuarble of sensorCapabilities</param>
        /// <returns>mixedModeSensor capabilities.</returns>
        public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            // Combines the given capabilities into one composite capabilities object.
            return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
