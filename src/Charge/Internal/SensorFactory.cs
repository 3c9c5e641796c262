/*
 * Factory for the charge sensor type. It supplies the descriptive UI information, creates a new
 * charge SensorConfiguration for a device, and wraps several capabilities objects in the charge
 * composite so that maximum-range queries are routed by source.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Charge.Internal
{
    internal sealed class SensorFactory : ISensorFactory
    {
        #region ISensorFactory Members

        public SensorType SensorType
        {
            get
            {
                // The sensor type is read from the UI information, so it is always Charge and
                // cannot disagree with it.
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
        /// Describes the charge sensor in the Electrical group, with its 16x16 icon and display
        /// strings.
        /// </summary>
        private readonly UIInformation uiInformation =new UIInformation(
                                                        NationalInstruments.InstrumentFramework.AnalogInput.SensorType.Charge,
                                                        SensorGroup.Electrical,
                                                        Images.Charge_16x16,
                                                        Strings.ChargeSensor,
                                                        Strings.Charge,
                                                        false);
        #endregion
    }
}
