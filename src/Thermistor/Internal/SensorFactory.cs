/*
 * Supplies the thermistor pieces to the analog input framework. It holds one fixed UIInformation
 * that places the Thermistor sensor type in the Temperature group with its image and display
 * strings. On request it builds a SensorConfiguration for a device, or a thermistor composite over
 * a list of capability sets.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermistor.Internal
{
    internal sealed class SensorFactory : ISensorFactory
    {
        /// <summary>
        /// Read from the UIInformation's Function, so the reported sensor type always matches the
        /// information handed to each configuration.
        /// </summary>
        public SensorType SensorType => uiInformation.Function;
        public UIInformation UIInformation => uiInformation;

        public NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
        {
            return new SensorConfiguration(deviceCapabilities, UIInformation);
        }

        public NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }

        /// <summary>
        /// Created once per factory as a field initializer, so every configuration this factory
        /// creates shares the same information object.
        /// </summary>
        readonly UIInformation uiInformation = new UIInformation(
            SensorType.Thermistor,
            SensorGroup.Temperature,
            Images.Thermistor_16x16,
            Strings.ThermistorSensor,
            Strings.Thermistor);
    }
}
