namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe
{
    /// <summary>
    /// SensorParameters
    /// </summary>
    public abstract class SensorParameters : AnalogInput.SensorParameters, ISensorParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorParameters"/> class.
        /// </summary>
        /// <param name="sensorType">Specifies the type of the sensor.</param>
        /// <param name="sensitivity">The sensitivity.</param>
        protected SensorParameters(SensorType sensorType, double sensitivity)
            : base(sensorType)
        {
            // This path sets only the sensor type and sensitivity, leaving range and units to the
            // base class defaults.
            Sensitivity = sensitivity;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorParameters"/> class.
        /// </summary>
        /// <param name="sensorType">Specifies the type of the sensor.</param>
        /// <param name="minimum">The minimum value of the range.</param>
        /// <param name="maximum">The maximum value of the range.</param>
        /// <param name="units">Units of the sensor.</param>
        /// <param name="sensitivity">The sensitivity</param>
        protected SensorParameters(SensorType sensorType, double minimum, double maximum, Units units, double sensitivity)
            : base(sensorType, minimum, maximum, units)
        {
            // Range bounds and units go to the base class; only sensitivity is kept here.
            Sensitivity = sensitivity;
        }

        /// <summary>
        /// Gets the Sensitivity
        /// </summary>
        public double Sensitivity { get; private set; }

        /// <summary>
        /// Gets the SensitivityUnits
        /// </summary>
        public abstract Units SensitivityUnits { get; protected set; }
    }
}
