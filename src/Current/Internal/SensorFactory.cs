/*
 * Factory for the current sensor type. It supplies the descriptive UI information, creates a new
 * current SensorConfiguration for a device, and wraps several capabilities objects in this
 * namespace's composite capabilities type.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Current.Internal
{
    internal sealed class SensorFactory : ISensorFactory
    {
        #region ISensorFactory Members

        public SensorType SensorType
        {
            get
            {
                // Read from the UI information, so the factory's sensor type is always Current.
                return uiInformation.Function;
            }
        }

        public UIInformation UIInformation
        {
            get
            {
                return uiInformation;
            }
        }

        /// <summary>
        /// Each call returns a new configuration bound to the given device capabilities.
        /// </summary>
        public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
        {
            return new SensorConfiguration(deviceCapabilities, UIInformation);
        }

        public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }

        #endregion

        #region Private

        /// <summary>
        /// Describes the current sensor in the Electrical group, with its 16x16 icon and display
        /// strings.
        /// </summary>
        private readonly UIInformation uiInformation = new UIInformation(
                                                        NationalInstruments.InstrumentFramework.AnalogInput.SensorType.Current,
                                                        SensorGroup.Electrical,
                                                        Images.Current_16x16,
                                                        Strings.CurrentSensor,
                                                        Strings.Current,
                                                        false);
        #endregion
    }
}
