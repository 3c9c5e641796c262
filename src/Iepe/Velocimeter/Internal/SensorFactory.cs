/*
 * Registers the IEPE velocimeter sensor type. One UIInformation per factory describes it, and the
 * factory hands out velocimeter sensor configurations and composite capabilities built over a
 * given capability list.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Velocimeter.Internal
{
    internal sealed class SensorFactory : ISensorFactory
    {
        private readonly UIInformation uiInformation =
            new UIInformation(
                SensorType.Velocimeter, SensorGroup.Iepe,
                Images.Velocimeter_16x16, Strings.IepeVelocimeterSensor,
                Strings.Velocimeter, false);

        /// <summary>
        /// Read from the UIInformation's Function, so it is SensorType.Velocimeter.
        /// </summary>
        public SensorType SensorType => uiInformation.Function;

        public UIInformation UIInformation => uiInformation;

        public NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(
            IDeviceCapabilities deviceCapabilities)
        {
            // Every configuration from this factory shares the factory's single UIInformation
            // instance.
            return new SensorConfiguration(deviceCapabilities, UIInformation);
        }

        public NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
             // The capability list is passed through unchanged to the composite.
             return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
