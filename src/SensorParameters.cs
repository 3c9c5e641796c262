using System;
using System.Diagnostics;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale;

namespace NationalInstruments.InstrumentFramework.AnalogInput
{
	/// <summary>
	/// Contains the common properties for all sensor types.
	/// </summary>
	public abstract class SensorParameters : ISensorParameters
	{
		/// <summary>
		/// Initializes a new instance of <see cref="SensorParameters"/> class.
		/// </summary>
		protected SensorParameters(SensorType sensorType)
		{
			SensorType = sensorType;
			// Without explicit limits the range is unbounded, from negative to positive infinity,
			// and no unit is set.
			Minimum = Double.NegativeInfinity;
			Maximum = Double.PositiveInfinity;
			Units = Units.None;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="SensorParameters"/> class.
		/// </summary>
		protected SensorParameters(SensorType sensorType, double minimum, double maximum, Units units)
		{
			SensorType = sensorType;
			Minimum = minimum;
			Maximum = maximum;
			Units = units;
		}

		/// <summary>
		/// Type of sensor.
		/// </summary>
		public SensorType SensorType { get; private set; }

		/// <summary>
		/// Minimum value for this sensor.
		/// </summary>
		public double Minimum { get; private set; }

		/// <summary>
		/// Maximum value for this sensor.
		/// </summary>
		public double Maximum { get; private set; }

		/// <summary>
		/// Measurement unit, in which the minimum and maximum values are specified.
		/// </summary>
		public Units Units { get; private set; }

		/// <summary>
		/// Adjust the range of channel based on adjustment value
		/// </summary>
		public void AdjustRange(double adjustment)
		{
			// Shifts both limits by the same amount, so the width is kept: a range of -10 to 10
			// with adjustment 2 becomes -8 to 12. With infinite limits, the bounds stay infinite.
			Debug.Assert((Minimum + adjustment) <= (Maximum + adjustment));
			Minimum = Minimum + adjustment;
			Maximum = Maximum + adjustment;
		}

		/// <summary>
		/// Adjust the range of the channel based on a scale configuration
		/// </summary>
		public void AdjustRange(IScaleConfiguration scaleConfiguration)
		{
			// The scale works on local copies because properties cannot be passed by ref; the
			// results are written back only after the scale has updated both.
			var minimum = Minimum;
			var maximum = Maximum;
			scaleConfiguration.UpdateRange(ref minimum, ref maximum);
			Debug.Assert(minimum <= maximum);
			Minimum = minimum;
			Maximum = maximum;
		}
	}
}
