namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge
{
    /// <summary>
    /// For MAX only. Refer to base class.
    /// </summary>
    public class SensorParameters : AnalogInput.SensorParameters
    {
        /// <summary>
        /// Defaults are a full bridge, unbounded minimum and maximum, no units, excitation voltage
        /// NaN so it reads as unset, null offset off, shunt calibration off, gain 1, select B,
        /// internal source and 1e6 ohms. These differ from the capabilities constants, which use
        /// select A and 1e5 ohms.
        /// </summary>
        internal SensorParameters(SensorType sensorType) : 
            this(sensorType, double.NegativeInfinity, double.PositiveInfinity, Units.None, Bridge.BridgeConfiguration.FullBridge, double.NaN, false, SensorCapabilities.DefaultInitialVoltage, false, SensorCapabilities.DefaultGainAdjustment, ShuntCalibrationSelect.B, ShuntCalibrationSource.Internal, 1e6)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorParameters"/> class.
        /// </summary>
        /// <param name="sensorType">bridge sensor type.</param>
        /// <param name="minimum">The minimum value for the sensor.</param>
        /// <param name="maximum">The maximum value for the sensor.</param>
        /// <param name="units">The units for the sensor.</param>
        /// <param name="bridgeConfiguration">Bridge configuration.</param>
        /// <param name="excitationVoltage">Excitation voltage.</param>
        /// <param name="enableNullOffset">Value indicates if to enable null offset.</param>
        /// <param name="initialVoltage">Initial voltage used to perform the null offset.</param>
        /// <param name="enableShuntCalibration">Value indicates if to enable shunt calibration.</param>
        /// <param name="gainAdjustment">Value used to adjust the gain when shunt calibration is enabled.</param>
        /// <param name="shuntCalibrationSelect">Selects which shunt element to use when performing shunt calibration.</param>
        /// <param name="shuntCalibrationSource">The shunt calibration source.</param>
        /// <param name="shuntCalibrationResistance">The shunt calibration resistance.</param>
        protected SensorParameters(
            SensorType sensorType,
            double minimum,
            double maximum,
            Units units,
            BridgeConfiguration bridgeConfiguration,
            double excitationVoltage,
            bool enableNullOffset,
            double initialVoltage,
            bool enableShuntCalibration,
            double gainAdjustment,
            ShuntCalibrationSelect shuntCalibrationSelect,
            ShuntCalibrationSource shuntCalibrationSource,
            double shuntCalibrationResistance)
            : base(sensorType, minimum, maximum, units)
        {
            // The values are stored exactly as given, without range checks; the properties can
            // only be set in this constructor.
            BridgeConfiguration = bridgeConfiguration;
            ExcitationVoltage = excitationVoltage;
            EnableNullOffset = enableNullOffset;
            InitialVoltage = initialVoltage;
            EnableShuntCalibration = enableShuntCalibration;
            GainAdjustment = gainAdjustment;
            ShuntCalibrationSelect = shuntCalibrationSelect;
            ShuntCalibrationSource = shuntCalibrationSource;
            ShuntCalibrationResistance = shuntCalibrationResistance;
        }

        /// <summary>
        /// Gets the bridge configuration.
        /// </summary>
        public BridgeConfiguration BridgeConfiguration { get; private set; }

        /// <summary>
        /// Gets the excitation voltage.
        /// </summary>
        public double ExcitationVoltage { get; private set; }

        /// <summary>
        /// Gets a value that indicates whether to enable the null offset.
        /// </summary>
        public bool EnableNullOffset { get; private set; }

        /// <summary>
        /// Gets the initial voltage used while performing the null offset.
        /// </summary>
        public double InitialVoltage { get; private set; }

        /// <summary>
        /// Gets a value that indicates whether to enable shunt calibration.
        /// </summary>
        public bool EnableShuntCalibration { get; private set; }

        /// <summary>
        /// Gets the gain adjustment.
        /// </summary>
        public double GainAdjustment { get; private set; }

        /// <summary>
        /// Gets the shunt calibration select.
        /// </summary>
        public ShuntCalibrationSelect ShuntCalibrationSelect { get; private set; }

        /// <summary>
        /// Gets the shunt calibration source.
        /// </summary>
        public ShuntCalibrationSource ShuntCalibrationSource { get; private set; }

        /// <summary>
        /// Gets the shunt calibration resistance.
        /// </summary>
        public double ShuntCalibrationResistance { get; private set; }
    }
}
