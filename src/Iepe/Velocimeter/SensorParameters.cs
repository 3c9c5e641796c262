using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Velocimeter
{
    /// <summary>
    /// SensorParameters class
    /// </summary>
    public class SensorParameters : Iepe.SensorParameters, ISensorParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorParameters"/> class.
        /// </summary>
        /// <param name="minimum">The minimum value of the range.</param>
        /// <param name="maximum">The maximum value of the range.</param>
        /// <param name="units">Units of the sensor.</param>
        /// <param name="sensitivity">Sensitivity of the sensor.</param>
        /// <param name="sensitivityUnits">Sensitivity Unit of the sensor.</param>
        public SensorParameters(double minimum, double maximum, Units units, double sensitivity, Units sensitivityUnits)
            : base(SensorType.Velocimeter, minimum, maximum, units, sensitivity)
        {
            // Velocimeter sensitivity units are supplied by the caller on this path.
            SensitivityUnits = sensitivityUnits;
        }

        /// <summary>
        /// Defaults give a sensitivity of DefaultSensorSensitivity in millivolts per millimeter per
        /// second, with range and units left to the base defaults.
        /// </summary>
        internal SensorParameters()
            : base(SensorType.Velocimeter, SensorCapabilities.DefaultSensorSensitivity)
        {
            SensitivityUnits = Units.MillivoltsPerMillimeterPerSecond;
        }


        /// <summary>
        /// Gets the sensitivity unit of this velocimeter.
        /// </summary>
        public override Units SensitivityUnits { get; protected set; }
    }
}
