/*
 * Builds the dynamic force IEPE sensor pieces: a configuration for given device capabilities and a
 * composite over several capability sets, both described by one fixed UIInformation.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

using StringConstants = NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.DynamicForce.Internal
{
    internal sealed class SensorFactory : ISensorFactory
    {
        #region Implementation of ISensorFactory

        /// <summary>
        /// The sensor type is read from the UIInformation, so it is always DynamicForce.
        /// </summary>
        public SensorType SensorType => uiInformation.Function;

        public UIInformation UIInformation => uiInformation;

        public NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
        {
            // Each call returns a new configuration that shares this factory's UIInformation.
            return new SensorConfiguration(deviceCapabilities, this.UIInformation);
        }

        public NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(
            IEnumerable<NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }
        #endregion

        /// <summary>
        /// Created once per factory, with the DynamicForce type, the IEPE group, an icon and two
        /// display strings.
        /// </summary>
        private readonly UIInformation uiInformation = new UIInformation(
                SensorType.DynamicForce,
                SensorGroup.Iepe,
                Images.DynamicForce_16x16,
                StringConstants.IepeDynamicForceSensor,
                StringConstants.DynamicForceSensor,
                false);
    }
}
