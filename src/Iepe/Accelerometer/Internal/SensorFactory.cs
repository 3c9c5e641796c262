using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using Strings=NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;
using Images=NationalInstruments.InstrumentFramework.AnalogInput.Resources.Images;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Accelerometer.Internal
{
	/// <summary>
	/// Factory class for creating sensor specific objects.
	/// </summary>
	internal sealed class SensorFactory : ISensorFactory
	{
		/// <inheritdoc />
		public SensorType SensorType => uiInformation.Function;

		/// <summary>
		/// Gets the UI information.
		/// </summary>
		public UIInformation UIInformation => uiInformation;

		/// <summary>
		/// Gets the user interface information for this factory.
		/// </summary>
		private readonly UIInformation uiInformation = new UIInformation(SensorType.Accelerometer, SensorGroup.Iepe,
			Images.Accelerometer_16x16, Strings.IepeAccelerometerSensor, Strings.Accelerometer, false);

		/// <inheritdoc />
		public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
		{
			// Every configuration receives this factory's shared UI information, which also
			// decides SensorType.
			return new SensorConfiguration(deviceCapabilities, UIInformation);
		}

		/// <inheritdoc />
		public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
		{
			// Capabilities from several sources are wrapped so that lookups by source reach the
			// matching entry.
			return new CompositeSensorCapabilities(sensorCapabilitiesList);
		}
	}
}
