using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Strain.Internal {

	/// <summary>
	/// Represents an instance of a bridge based configured sensor.
	/// </summary>
	internal sealed class SensorFactory : AnalogInput.Internal.ISensorFactory {
		/// <summary>
		/// The same SensorType value is used as the constructor argument and is read back through
		/// the SensorType property.
		/// </summary>
		private readonly UIInformation uiInformation = new UIInformation(SensorType.BridgeStrainGage, SensorGroup.Bridge, Images.BridgeStrainGage_16x16, Strings.StrainGageSensor,
			Strings.StrainGage, false);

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
		/// The composite looks up each call by source and forwards it to the first capabilities
		/// entry whose Sources list contains that source.
		/// </summary>
		public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(
			IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
		=> new CompositeSensorCapabilities(sensorCapabilitiesList);

		#endregion
	}
}
