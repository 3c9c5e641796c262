using System.Collections.Generic;
using JetBrains.Annotations;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell.Torque.Internal {
	/// <summary>
	/// Represents an instance of a torque sensor that returns a UI user configurable attributes and a composite based sensor capabilities.
	/// </summary>
	internal sealed class SensorFactory : AnalogInput.Internal.ISensorFactory {
		/// <summary>
		/// The BridgeTorque type chosen here must be a key of the default ratiometric sensitivity
		/// table.
		/// </summary>
		private readonly UIInformation uiInformation = new UIInformation(SensorType.BridgeTorque, SensorGroup.Bridge, Images.Torque_16x16, Strings.TorqueSensor,
			Strings.Torque, false);
		#region ISensorFactory implementation

		/// <summary>
		/// Returns the sensor type.
		/// </summary>
		public SensorType SensorType => uiInformation.Function;

		/// <summary>
		/// Returns the UI information.
		/// </summary>
		public UIInformation UIInformation => uiInformation;

		/// <summary>
		/// Returns the sensor configuration based on a given device capabilities.
		/// </summary>
		/// <param name="deviceCapabilities">The device capabilities.</param>
		/// <returns></returns>
		public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
			=>
			new SensorConfiguration(deviceCapabilities, UIInformation);

		/// <summary>
		/// Reuses the shared load cell composite; a source with no matching entry makes First throw
		/// InvalidOperationException.
		/// </summary>
		public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(
			IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
		=> new LoadCell.Internal.CompositeSensorCapabilities(sensorCapabilitiesList);
		#endregion
		}
	}
