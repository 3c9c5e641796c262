/*
 * Describes acceleration-charge sensors for callers. SensorCapabilities answers the maximum-range
 * query by asking the device for the channel source's capabilities and taking the last range they
 * list for the sensor. SensorParameters adds a sensitivity and its units to the base range and
 * units, and defaults to 100 in MilliVoltsPerGravity.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.AccelerationCharge
{
	public sealed class SensorCapabilities : NationalInstruments.InstrumentFramework.AnalogInput.SensorCapabilities, ISensorCapabilities, NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities
	{
		public const double DefaultSensorSensitivity = 100.0;

		/// <summary>
		/// Builds a new instance on each read, so callers never share one default object.
		/// </summary>
		public static SensorParameters DefaultSensorParameters => new SensorParameters();

		public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units)
			: base(sources, units)
		{
		}

		public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
		{
			// Enumerable.Last throws if the source lists no ranges. The cast throws if the source
			// capabilities are not ISourceCapabilities.
			return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters).Last();
		}
	}
	public class SensorParameters : NationalInstruments.InstrumentFramework.AnalogInput.SensorParameters
	{
		public double Sensitivity { get; private set; }

		public Units SensitivityUnits { get; private set; }

		public SensorParameters(double minimum, double maximum, Units units, double sensitivity, Units sensitivityUnits)
			: base(SensorType.AccelerationCharge, minimum, maximum, units)
		{
			Sensitivity = sensitivity;
			SensitivityUnits = sensitivityUnits;
		}

		internal SensorParameters()
			: base(SensorType.AccelerationCharge)
		{
			Sensitivity = SensorCapabilities.DefaultSensorSensitivity;
			SensitivityUnits = Units.MilliVoltsPerGravity;
		}
	}
}
