namespace NationalInstruments.InstrumentFramework.AnalogInput.Resistance
{
    /// <summary>
    /// Represents sensor parameters for the Resistance sensor type.
    /// </summary>
    public class SensorParameters : AnalogInput.SensorParameters, ISensorParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorParameters"/> class.
        /// </summary>
        /// <param name="minimum">The minimum value accepted by the device.</param>
        /// <param name="maximum">The maximum value accepted by the device.</param>
        /// <param name="units">The <see cref="Units"/> of the resistance.</param>
        /// <param name="resistanceConnectionType">The <see cref="ResistanceConnectionType"/>.</param>
        /// <param name="excitationValue">The voltage or current used for excitation of the resistance sensor.</param>
        public SensorParameters(double minimum, double maximum, Units units, ResistanceConnectionType resistanceConnectionType, double excitationValue)
            : base(SensorType.Resistance, minimum, maximum, units)
        {
            ResistanceConnection = resistanceConnectionType;
            ExcitationValue = excitationValue;
        }

        /// <summary>
        /// Default parameters used by DefaultSensorParameters: two-wire connection and excitation
        /// of DefaultExcitationValue, 0.001.
        /// </summary>
        internal SensorParameters()
            : base(SensorType.Resistance)
        {
            ResistanceConnection = ResistanceConnectionType.TwoWire;
            // This value reads as current in amperes, matching the internal current excitation
            // values in the capabilities.
            ExcitationValue = SensorCapabilities.DefaultExcitationValue;
        }

        /// <summary>
        /// Gets the <see cref="ResistanceConnectionType"/>.
        /// </summary>
        public ResistanceConnectionType ResistanceConnection { get; private set; }

        /// <summary>
        /// Gets the excitation value.
        /// </summary>
        public double ExcitationValue { get; private set; }
    }
}
