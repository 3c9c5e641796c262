using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput.Displacement;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

using Strings=NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;
using Images=NationalInstruments.InstrumentFramework.AnalogInput.Resources.Images;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Displacement.Rvdt.Internal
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
		private readonly UIInformation uiInformation = new UIInformation(SensorType.Rvdt, SensorGroup.Displacement,
			Images.Rvdt_16x16, Strings.RvdtSensor, Strings.Rvdt, false);

		/// <inheritdoc />
		public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
		{
			// Every configuration created here shares this factory's UI information and so reports
			// SensorType Rvdt.
			return new SensorConfiguration(deviceCapabilities, UIInformation);
		}

		/// <inheritdoc />
		public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
		{
			// RVDT reuses the shared displacement composite, so lookups by source behave the same
			// as for other displacement sensors.
			return new Displacement.Internal.CompositeSensorCapabilities(sensorCapabilitiesList);
		}
	}
}
