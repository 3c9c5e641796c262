using NationalInstruments.InstrumentFramework.AnalogInput.Charge.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Charge
{
    /// <summary>
    /// Charge sensor parameters.
    /// </summary>
    public class SensorParameters : AnalogInput.SensorParameters, ISensorParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorParameters"/> class with the specified minimum, maximum and units.
        /// </summary>
        /// <param name="minimum">The minimum value for the sensor.</param>
        /// <param name="maximum">The maximum value for the sensor.</param>
        /// <param name="units">The units for the sensor.</param>
        public SensorParameters(double minimum, double maximum, Units units)
            : base(SensorType.Charge, minimum, maximum, units)
        {
        }

        /// <summary>
        /// Default parameters for DefaultSensorParameters; only the sensor type is set here, and
        /// every other value comes from the base constructor.
        /// </summary>
        internal SensorParameters()
            : base(SensorType.Charge)
        {
        }
    }
}
