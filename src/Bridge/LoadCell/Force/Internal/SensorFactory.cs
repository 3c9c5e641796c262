/*
 * Creates the Force bridge sensor's configuration and composite capabilities. One UIInformation is
 * built for each factory instance, and every configuration this factory creates is given that same
 * instance. The composite capabilities come from the load-cell composite rather than the plain
 * Bridge one.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell.Force.Internal
{
    internal sealed class SensorFactory : ISensorFactory
    {
        /// <summary>
        /// The sensor type, group, image and strings are fixed here. SensorType is then read back
        /// from Function, so it always matches this object.
        /// </summary>
        private readonly UIInformation uiInformation = new UIInformation(SensorType.BridgeForce,
                                                                         SensorGroup.Bridge,
                                                                         Resources.Images.Force_16x16,
                                                                         Resources.Strings.ForceSensor,
                                                                         Resources.Strings.Force,
                                                                         false);

        public SensorType SensorType { get { return uiInformation.Function; } }

        public UIInformation UIInformation { get { return this.uiInformation; } }

        public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
        {
            // Each call gives a new configuration for the given device, but all of them share this
            // factory's UIInformation instance.
            return new SensorConfiguration(deviceCapabilities, UIInformation);
        }

        public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            // This uses the load-cell composite, not the Bridge composite in the first file.
            return new LoadCell.Internal.CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
