using JetBrains.Annotations;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell {
    /// <summary>
    /// Represents the sensor parameters for Force, Pressure, and Torque sensors.
    /// </summary>
    public class SensorParameters : Bridge.SensorParameters {
        /// <summary>
        /// Initializes a new instance of the SensorParameters class.
        /// </summary>
        /// <param name="sensorType">The sensor type.</param>
        /// <param name="minimum">The sensor minimum value.</param>
        /// <param name="maximum">The sensor maximum value.</param>
        /// <param name="units">The units to use for the sensor.</param>
        /// <param name="bridgeConfiguration">The bridge configuration.</param>
        /// <param name="excitationVoltage">The voltage to excite the source.</param>
        /// <param name="enableNullOffset">Specifies whether or not to perform null offset adjustment.</param>
        /// <param name="offsetVoltage">The offset voltage used to nullify the measured voltage offset.</param>
        /// <param name="enableShuntCalibration">Specifies whether or not to enable shunt calibration mode.</param>
        /// <param name="gainAdjustment">The gain to apply to the sensor prior to measurement.</param>
        /// <param name="shuntCalibrationSelect">The configuration of the shunt resistors.</param>
        /// <param name="shuntCalibrationSource">Specifies the source of the shunt calibration.</param>
        /// <param name="shuntCalibrationResistance">The shunt calibration resistance value.</param>
        /// <param name="ratiometricSensitivity">The ratiometric sensitivity value.</param>
        /// <param name="nominalBridgeResistance">The nominal bridge resistance value.</param>
		public SensorParameters(SensorType sensorType,
			double minimum, double maximum,
			Units units,
			BridgeConfiguration bridgeConfiguration,
			double excitationVoltage,
			bool enableNullOffset,
			double offsetVoltage,
			bool enableShuntCalibration,
			double gainAdjustment,
			[CanBeNull] ShuntCalibrationSelect shuntCalibrationSelect,
			[CanBeNull] ShuntCalibrationSource shuntCalibrationSource,
			double shuntCalibrationResistance,
			double ratiometricSensitivity,
			double nominalBridgeResistance) : base(sensorType, minimum, maximum, units, bridgeConfiguration, excitationVoltage, enableNullOffset, offsetVoltage, enableShuntCalibration, gainAdjustment, shuntCalibrationSelect, shuntCalibrationSource, shuntCalibrationResistance) {
            // The sensor type comes from the caller, so one class serves force, pressure and
            // torque sensors.
            RatiometricSensitivity = ratiometricSensitivity;
            NominalBridgeResistance = nominalBridgeResistance;
        }

		internal SensorParameters(SensorType sensorType) : base(sensorType)
		{
			// The sensor type must be a key of DefaultRatiometricSensitivityForSensorType, or this
			// constructor throws.
			RatiometricSensitivity = SensorCapabilities.GetDefaultRatiometricSensitivity(sensorType);
			// Nominal resistance is set from the shared 350 ohm constant, not from the per-source
			// capabilities default.
			NominalBridgeResistance = SensorCapabilities.DefaultBridgeResistance;
		}
		/// <summary>
		/// The ratio of the sensor’s response to its excitation level, commonly expressed as volts per excitation volt per unit of transducer measurement.
		/// </summary>
		public double RatiometricSensitivity { get; private set; }
        /// <summary>
        /// Gets the nominal bridge resistance value.
        /// </summary>
        public double NominalBridgeResistance { get; private set; }
		}
	}
