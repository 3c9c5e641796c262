namespace NationalInstruments.InstrumentFramework.AnalogInput.Voltage
{
	/// <summary>
	/// Voltage sensor parameters.
	/// </summary>
	public class SensorParameters : AnalogInput.SensorParameters
	{
		/// <summary>
		/// Initializes a new instance of <see cref="SensorParameters"/> class.
		/// </summary>
		public SensorParameters(double minimum, double maximum, Units units, double excitationValue)
			: base(NationalInstruments.InstrumentFramework.AnalogInput.SensorType.Voltage, minimum, maximum, units)
		{
			// For the voltage sensor, the excitation is stored alongside the range and units given
			// to the base constructor.
			ExcitationValue = excitationValue;
		}

		/// <summary>
		/// Internal so outside code gets defaults only through DefaultSensorParameters.
		/// </summary>
		internal SensorParameters()
			: base(NationalInstruments.InstrumentFramework.AnalogInput.SensorType.Voltage)
		{
			ExcitationValue = 0;
		}

		/// <summary>
		/// Internal current excitation value.
		/// </summary>
		public double ExcitationValue { get; private set; }
	}
}
