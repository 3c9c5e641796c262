using NationalInstruments.InstrumentFramework.AnalogInput.Displacement.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Displacement.Lvdt.Internal
{
    /// <summary>
    /// ISensorFactory implementation for LVDT sensors.
    /// </summary>
    internal sealed class SensorFactory : ISensorFactory
    {
        /// <summary>
        /// UIInformation about the LVDT sensor.
        /// </summary>
        private readonly UIInformation uiInformation;

        /// <summary>
        /// Gets the type of the sensor.
        /// </summary>
        public SensorType SensorType
        {
            // The sensor type comes from the UI information set in the constructor, so the two can
            // never disagree.
            get { return uiInformation.Function; }
        }

        /// <summary>
        /// Gets the UIInformation about the sensor.
        /// </summary>
        public UIInformation UIInformation
        {
            get { return uiInformation; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorFactory" /> class.
        /// </summary>
        public SensorFactory()
        {
            // The final false is passed through to UIInformation unchanged; the strings and image
            // are resource lookups, so the display text follows the resource culture.
            uiInformation = new UIInformation(
                SensorType.Lvdt,
                SensorGroup.Displacement,
                Images.Lvdt_16x16,
                Strings.LvdtSensor,
                Strings.Lvdt,
                false);
        }

        /// <summary>
        /// Creates a new instance of SensorConfiguration specific to the sensor implementation.
        /// </summary>
        /// <param name="deviceCapabilities">Capabilities of the device.</param>
        /// <returns>New instance of SensorConfiguration specific to the sensor implementation.</returns>
        public NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
        {
            // Each call returns a fresh configuration sharing this factory's UI information
            // instance.
            return new SensorConfiguration(deviceCapabilities, UIInformation);
        }

        /// <summary>
        /// Creates a new instance of ISensorCapabilities.
        /// </summary>
        /// <param name="sensorCapabilitiesList">List of sensor capabilities.</param>
        /// <returns>New instance of ISensorCapabilities specific to the sensor implementation.</returns>
        public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            // Capabilities from every place on the device that reports this sensor type are merged
            // into one composite that dispatches by source.
            return new Displacement.Internal.CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
