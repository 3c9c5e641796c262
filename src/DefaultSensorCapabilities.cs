namespace NationalInstruments.InstrumentFramework.AnalogInput
{
	/// <summary>
	/// Represents default sensor capabilities for when no matching sensor is configured.
	/// </summary>
	public class DefaultSensorCapabilities : SensorCapabilities
	{
	}
}
