namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Microphone
{
    /// <summary>
    /// Represents the parameters for a microphone.
    /// </summary>
    public class SensorParameters : Iepe.SensorParameters, ISensorParameters
    {
        /// <summary>
        /// Initializes a new instance of the SensorParameters class with the given parameters.
        /// </summary>
        /// <param name="minimum">The minimum of the expected range of values.</param>
        /// <param name="maximum">The maximum of the expected range of values.</param>
        /// <param name="units">The physical units associated with the values.</param>
        /// <param name="sensitivity">Specifies the sensitivity of the microphone.</param>
        /// <param name="sensitivityUnits">Specifies the units associated with the sensor sensitivity.</param>
        public SensorParameters(double minimum, double maximum, Units units, double sensitivity, Units sensitivityUnits)
            : base(SensorType.Microphone, minimum, maximum, units, sensitivity)
        {
            SensitivityUnits = sensitivityUnits;
        }

        /// <summary>
        /// Initializes a new instance of the SensorParameters class.
        /// </summary>
        internal SensorParameters()
            : base(SensorType.Microphone, SensorCapabilities.DefaultSensorSensitivity)
        {
            SensitivityUnits = Units.MillivoltsPerPascal;
        }

        /// <summary>
        /// The <code>Units</code> used to measure the sensitivity of these Microphone-specific sensor parameters.
        /// </summary>
        public override Units SensitivityUnits
        {
            get; protected set;
        }
    }
}
