using System.ComponentModel.Composition;

using AI=NationalInstruments.InstrumentFramework.AnalogInput;

using PA=NationalInstruments.InstrumentFramework.Plugin.Attributes;

namespace NationalInstruments.InstrumentFramework.AnalogInput.EddyCurrentProximityProbe
{
	/// <summary>
	/// Contains the sensor parameters configured for an eddy current proximity probe sensor.
	/// </summary>
	[PA.ExportElement(typeof(SensorParameters))]
	public class SensorParameters : AI.SensorParameters, ISensorParameters
	{
		/// <summary>
		/// Initializes a new instance of the SensorParameters class.
		/// </summary>
		/// <param name="minimum">The minimum value of the range.</param>
		/// <param name="maximum">The maximum value of the range.</param>
		/// <param name="units">The units of the data.</param>
		/// <param name="sensitivity">The sensor sensitivity.</param>
		/// <param name="sensitivityUnits">The units for the sensor sensitivity.</param>
		public SensorParameters(double minimum, double maximum, Units units, double sensitivity, Units sensitivityUnits)
			: base(SensorType.EddyCurrentProximityProbe, minimum, maximum, units)
		{
			// The sensitivity is stored as given, with no range or units check.
			Sensitivity = sensitivity;
			SensitivityUnits = sensitivityUnits;
		}

		/// <summary>
		/// Defaults used by reset: sensitivity 100 in millivolts per millimeter.
		/// </summary>
		internal SensorParameters() : base(SensorType.EddyCurrentProximityProbe)
		{
			Sensitivity = SensorCapabilities.DefaultSensorSensitivity;
			// The default 100 goes with these units; changing one without the other changes the
			// effective default.
			SensitivityUnits = Units.MillivoltPerMillimeter;
		}

		/// <inheritdoc />
		public double Sensitivity { get; private set; }

		/// <inheritdoc />
		public Units SensitivityUnits { get; private set; }
	}
}
