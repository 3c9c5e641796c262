/*
 * Creates the resistance variants of the sensor configuration and composite capabilities, and
 * exposes fixed UI information for the resistance sensor in the electrical group. The reported
 * sensor type is read from that UI information, so the two cannot disagree.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Resistance.Internal
{
    internal sealed class SensorFactory : ISensorFactory
    {
        private readonly UIInformation uiInformation = new UIInformation(
            SensorType.Resistance,
            SensorGroup.Electrical,
            Images.Resistance_16x16,
            Strings.ResistanceSensor,
            Strings.Resistance,
            false);

        public SensorType SensorType => uiInformation.Function;

        public UIInformation UIInformation => uiInformation;

        public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
        {
            // Each call builds a new configuration that receives this factory's single UI
            // information object.
            return new SensorConfiguration(deviceCapabilities, UIInformation);
        }

        public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
