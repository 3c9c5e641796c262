using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using Strings=NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;
using Images=NationalInstruments.InstrumentFramework.AnalogInput.Resources.Images;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.EddyCurrentProximityProbe.Internal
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
		private readonly UIInformation uiInformation = new UIInformation(SensorType.EddyCurrentProximityProbe, SensorGroup.ProximityProbe,
			Images.EddyCurrentProximityProbe_16x16, Strings.EddyCurrentProximityProbeSensor, Strings.EddyCurrentProximityProbe, false);

		/// <inheritdoc />
		public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
		{
			return new SensorConfiguration(deviceCapabilities, UIInformation);
		}

		/// <inheritdoc />
		public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
		{
			return new CompositeSensorCapabilities(sensorCapabilitiesList);
		}
	}
}
