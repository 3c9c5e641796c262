using System.ComponentModel.Composition;

using AI=NationalInstruments.InstrumentFramework.AnalogInput;

using PA=NationalInstruments.InstrumentFramework.Plugin.Attributes;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Displacement
{
	/// <summary>
	/// Contains the sensor parameters configured for a displacement sensor.
	/// </summary>
	[PA.ExportElement(typeof (SensorParameters))]
	public class SensorParameters : AI.SensorParameters
	{
		/// <summary>
		/// Initializes a new instance of the SensorParameters class.
		/// </summary>
		/// <param name="sensorType">The type of displacment sensor.</param>
		/// <param name="minimum">The minimum value of the range.</param>
		/// <param name="maximum">The maximum value of the range.</param>
		/// <param name="units">The units of the data.</param>
		/// <param name="excitationVoltage">The voltage of the signal that excites the DUT.</param>
		/// <param name="excitationFrequency">The frequency of the signal that excites the DUT.</param>
		/// <param name="excitationWireMode">The wires on the DUT used for excitation.</param>
		/// <param name="ratiometricSensitivity">The ratiometric sensitivity to use to determine the ratio of
		/// excitation to dut units.</param>
		public SensorParameters(SensorType sensorType, double minimum, double maximum, Units units, 
			double excitationVoltage, double excitationFrequency, ExcitationWireMode excitationWireMode, double ratiometricSensitivity)
			: base(sensorType, minimum, maximum, units)
		{
			// Values are stored as given, with no checks against supported excitation settings.
			ExcitationVoltage = excitationVoltage;
			ExcitationFrequency = excitationFrequency;
			ExcitationWireMode = excitationWireMode;
			RatiometricSensitivity = ratiometricSensitivity;
		}

		/// <summary>
		/// Defaults for a sensor type; types other than LVDT and RVDT throw from the sensitivity
		/// lookup.
		/// </summary>
		internal SensorParameters(SensorType sensorType) : base(sensorType)
		{
			// NaN marks the voltage as not chosen, because the default depends on the device's
			// excitation capabilities.
			ExcitationVoltage = double.NaN;
			ExcitationFrequency = SensorCapabilities.DefaultExcitationFrequency;
			// Four wire is fixed here, whereas the capabilities default is the first supported
			// wire mode.
			ExcitationWireMode = AI.ExcitationWireMode.FourWire;
			// The default is 50 for both LVDT and RVDT.
			RatiometricSensitivity = SensorCapabilities.GetDefaultRatiometricSensitivity(sensorType);
		}

		/// <inheritdoc />
		public double ExcitationVoltage { get; private set; }

		/// <inheritdoc />
		public double ExcitationFrequency { get; private set; }

		/// <inheritdoc />
		public ExcitationWireMode ExcitationWireMode { get; private set; }

		/// <inheritdoc />
		public double RatiometricSensitivity { get; private set; }
	}
}
