/*
 * Creates voltage sensor configurations and composite sensor capabilities, and exposes the
 * sensor's display information. One UIInformation instance per factory supplies both the
 * SensorType, read from its Function, and the information passed to every configuration the
 * factory creates.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Voltage.Internal
{
    internal sealed class SensorFactory : ISensorFactory
    {
        private readonly UIInformation uiInformation = new UIInformation(
            SensorType.Voltage,
            SensorGroup.Electrical,
            Images.Voltage_16x16,
            Strings.VoltageSensor,
            Strings.Voltage,
            true);

        public SensorType SensorType
        {
            get { return uiInformation.Function; }
        }

        public UIInformation UIInformation
        {
            get { return uiInformation; }
        }

        public NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
        {
            // Each call returns a new configuration that shares this factory's UIInformation.
            return new SensorConfiguration(deviceCapabilities, UIInformation);
        }

        public NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            // Wraps the given list of capabilities in a CompositeSensorCapabilities.
            return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
