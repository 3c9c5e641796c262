/*
 * Provides the acceleration-charge sensor kind to the analog input framework. One fixed
 * UIInformation object supplies both the reported sensor type and the UI data, and the two create
 * methods wrap their inputs in this namespace's configuration and composite capability types.
 */
using System.Collections.Generic;

using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.AccelerationCharge.Internal
{
    /// <summary>
    /// Implementation of ISensorFactory for AccelerationCharge sensors.
    /// </summary>
    internal sealed class SensorFactory : ISensorFactory
    {
        private readonly UIInformation uiInformation = new
            UIInformation(SensorType.AccelerationCharge, SensorGroup.Iepe, Images.Accelerometer_16x16, Strings.AccelerationChargeSensor,
                Strings.AccelerationCharge, false);

        /// <summary>
        /// Derived from the first argument given to UIInformation above, so it cannot drift from
        /// the UI data.
        /// </summary>
        public SensorType SensorType => this.uiInformation.Function;

        public UIInformation UIInformation => this.uiInformation;
        public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
        {
            // Hands over the same UIInformation instance, so every configuration shares this
            // factory's UI data.
            return new SensorConfiguration(deviceCapabilities, this.UIInformation);
        }
        public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            // Passes the list on unchanged; CompositeSensorCapabilities decides how the entries
            // are combined.
            return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
