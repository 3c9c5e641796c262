namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermistor
{
    using SensorType = NationalInstruments.InstrumentFramework.AnalogInput.SensorType;

    /// <summary>
    /// Represents Thermistor Parameters.
    /// </summary>
    public class SensorParameters : AnalogInput.SensorParameters, ISensorParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorParameters"/> class.
        /// </summary>
        /// <param name="minimum">The min.</param>
        /// <param name="maximum">The max.</param>
        /// <param name="units">The units.</param>
        /// <param name="resistanceConnectionType">Resistance connection type.</param>
        /// <param name="thermistorExcitationType">thermistor excitation type.</param>
        /// <param name="excitationValue">The excitation value.</param>
        /// <param name="r1">The r1.</param>
        /// <param name="a">The A coefficient.</param>
        /// <param name="b">The B coefficient.</param>
        /// <param name="c">The C coefficient.</param>
        public SensorParameters(
            double minimum,
            double maximum,
            Units units,
            ResistanceConnectionType resistanceConnectionType,
            ThermistorExcitationType thermistorExcitationType,
            double excitationValue,
            double r1,
            double a,
            double b,
            double c)
            : base(SensorType.Thermistor, minimum, maximum, units)
        {
            ResistanceConnection = resistanceConnectionType;
            ThermistorExcitationType = thermistorExcitationType;
            ExcitationValue = excitationValue;
            R1 = r1;
            A = a;
            B = b;
            C = c;
        }

        /// <summary>
        /// Defaults: two-wire connection, current excitation at the default current, default R1 and
        /// coefficients; minimum, maximum and units come from the base constructor.
        /// </summary>
        internal SensorParameters()
            : base(SensorType.Thermistor)
        {
            ResistanceConnection = ResistanceConnectionType.TwoWire;
            ThermistorExcitationType = ThermistorExcitationType.Current;
            ExcitationValue = SensorCapabilities.DefaultIexExcitationValue;
            R1 = SensorCapabilities.DefaultR1ValueConst;
            A = SensorCapabilities.DefaultAValueConst;
            B = SensorCapabilities.DefaultBValueConst;
            C = SensorCapabilities.DefaultCValueConst;
        }

        /// <summary>
        /// Gets the ResistanceConnectionType.
        /// </summary>
        public ResistanceConnectionType ResistanceConnection
        {
            // The setters are private, so the values are fixed once the object is constructed.
            get;
            private set;
        }

        /// <summary>
        /// Gets the ThermistorExcitationType.
        /// </summary>
        public ThermistorExcitationType ThermistorExcitationType
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the ExcitationValue.
        /// </summary>
        public double ExcitationValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the R1.
        /// </summary>
        public double R1
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets   A
        /// </summary>
        public double A
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets   B
        /// </summary>
        public double B
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets   C
        /// </summary>
        public double C
        {
            get;
            private set;
        }
    }
}
