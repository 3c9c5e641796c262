/*
 * Registers the IEPE microphone sensor type. It holds one UIInformation describing the microphone
 * and hands out microphone sensor configurations and composite capabilities.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Microphone.Internal
{
    internal sealed class SensorFactory : ISensorFactory
    {
        private readonly UIInformation uiInformation =
            new UIInformation(
                SensorType.Microphone, SensorGroup.Iepe,
                Images.Microphone_16x16, Strings.IepeMicrophoneSensor,
                Strings.Microphone, false);

        /// <summary>
        /// Taken from the UIInformation's Function, so it reads SensorType.Microphone.
        /// </summary>
        public SensorType SensorType => uiInformation.Function;

        public UIInformation UIInformation => uiInformation;

        public NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(
            IDeviceCapabilities deviceCapabilities)
        {
            // Every configuration made by this factory receives the same UIInformation instance.
            return new SensorConfiguration(deviceCapabilities, UIInformation);
        }

        public NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
             // The composite routes each per-source query to the first entry in the list that
             // names the source.
             return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
