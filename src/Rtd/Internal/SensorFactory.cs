/*
 * Registers the RTD sensor type: it holds the sensor's display information, creates the RTD
 * SensorConfiguration for a device, and wraps several capability objects in one composite.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;
using IAnalogInputSensorCapabilities = NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Rtd.Internal
{
    internal sealed class SensorFactory : ISensorFactory
    {
        /// <summary>
        /// Fixed UI details for RTD in the Temperature group; SensorType is read back from its
        /// Function, so the two always agree.
        /// </summary>
        private readonly UIInformation uiInformation = new UIInformation(
            AnalogInput.SensorType.Rtd,
            SensorGroup.Temperature,
            Images.Rtd_16x16,
            Strings.RtdSensor,
            Strings.Rtd,
            false
        );

        public SensorType SensorType
        {
            get => uiInformation.Function;
        }

        public UIInformation UIInformation => uiInformation;

        public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
        {
            // Each call returns a new configuration bound to the given device capabilities.
            return new SensorConfiguration(deviceCapabilities, UIInformation);
        }

        public IAnalogInputSensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<IAnalogInputSensorCapabilities> sensorCapabilitiesList)
        {
            // Combines the given capability objects into one CompositeSensorCapabilities.
            return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
