using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

using NationalInstruments.Core;

using NationalInstruments.InstrumentFramework.AnalogInput.Displacement.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.Resources;
using D = NationalInstruments.InstrumentFramework.AnalogInput.Displacement;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Displacement.Rvdt.Internal
{
	/// <summary>
	/// The RVDT sensor configuration.
	/// Inherit all <see cref="IAttribute"/>s to the
	/// <see cref="NationalInstruments.InstrumentFramework.AnalogInput.Displacement.Internal.SensorConfiguration"/>.
	/// </summary>
	internal sealed class SensorConfiguration : D.Internal.SensorConfiguration
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SensorConfiguration"/> class.
		/// </summary>
		/// <param name="deviceCapabilities">The capabilities of the DAQmx AI device for
		/// which this is a per channel sensor configuration.</param>
		/// <param name="uiInformation">The user interface information for the sensor.</param>
		public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation) : base(deviceCapabilities, uiInformation)
		{
		}

		/// <inheritdoc />
		private SensorConfiguration(SensorConfiguration clone) : base(clone)
		{
		}

		/// <inheritdoc />
		protected override UnitConverterDelegate UnitConverter => UnitConverterUtility.ConvertAngleUnits;

		/// <inheritdoc />
		public override AnalogInput.Internal.SensorConfiguration Duplicate()
		{
			// The private copy constructor hands the clone to the base, which copies the
			// displacement attributes.
			return new SensorConfiguration(this);
		}

		/// <inheritdoc />
		protected override Units RatiometricUnits(Units sensorUnits)
		{
			// Returning the sensor units unchanged keeps the ratiometric sensitivity in angle
			// units.
			return sensorUnits; // Same units for excitation and sensor, i.e. degrees
		}

		/// <inheritdoc />
		protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
		{
			// The adjusted range is the largest range the active capabilities allow for the
			// source.
			return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
		}
	}
}
