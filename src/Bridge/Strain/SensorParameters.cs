using JetBrains.Annotations;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Strain {
    /// <summary>
    /// Manages the sensor parameters for strain gage sensors.
    /// </summary>
    public class SensorParameters : Bridge.SensorParameters {
		/// <summary>
		/// Initializes a new instance of the SensorParameters class.
		/// </summary>
		/// <param name="minimum">The sensor minimum value.</param>
		/// <param name="maximum">The sensor maximum value.</param>
		/// <param name="units">The units to use for the sensor.</param>
		/// <param name="bridgeConfiguration">The bridge configuration.</param>
		/// <param name="excitationVoltage">The voltage to excite the source.</param>
		/// <param name="leadResistance">The resistance of the bridge lead wire.</param>
		/// <param name="enableNullOffset">Specifies whether or not to perform null offset adjustment.</param>
		/// <param name="offsetVoltage">The offset voltage used to nullify the measured voltage offset.</param>
		/// <param name="enableShuntCalibration">Specifies whether or not to enable shunt calibration mode.</param>
		/// <param name="gainAdjustment">The gain to apply to the sensor prior to measurement.</param>
		/// <param name="shuntCalibrationSelect">The configuration of the shunt resistors.</param>
		/// <param name="shuntCalibrationSource">Specifies the source of the shunt calibration.</param>
		/// <param name="shuntCalibrationResistance">The shunt calibration resistance value.</param>
		/// <param name="gageFactor">The gage factor. The gage factor is the ratio of the relative change in element resistance RG to the strain E</param>
		/// <param name="gageResistance">The Gage Resistance.</param>
		/// <param name="poissonRatio">The Poisson Ratio.</param>
		public SensorParameters(double minimum,
			double maximum,
			Units units,
			BridgeConfiguration bridgeConfiguration,
			double excitationVoltage,
			double leadResistance,
			bool enableNullOffset,
			double offsetVoltage,
			bool enableShuntCalibration,
			double gainAdjustment,
			[CanBeNull] ShuntCalibrationSelect shuntCalibrationSelect,
			[CanBeNull] ShuntCalibrationSource shuntCalibrationSource,
			double shuntCalibrationResistance,
			double gageFactor,
			double gageResistance,
			double poissonRatio) : base(SensorType.BridgeStrainGage, minimum, maximum, units, bridgeConfiguration, excitationVoltage, enableNullOffset, offsetVoltage, enableShuntCalibration, gainAdjustment, shuntCalibrationSelect, shuntCalibrationSource, shuntCalibrationResistance) {
			// The base constructor runs first and fixes the sensor type to BridgeStrainGage, so
			// callers cannot build strain parameters tagged with another type.
			GageFactor = gageFactor;
			GageResistance = gageResistance;
			PoissonRatio = poissonRatio;
			LeadResistance = leadResistance;
		}
		/// <summary>
		/// Used by DefaultSensorParameters; every call builds a fresh object, so changing one
		/// instance never changes the defaults.
		/// </summary>
		internal SensorParameters() : base(SensorType.BridgeStrainGage)
			{
				GageFactor = SensorCapabilities.DefaultGageFactor;
				GageResistance = SensorCapabilities.DefaultGageResistance;
				PoissonRatio = SensorCapabilities.DefaultPoissonRatio;
				// Lead resistance defaults to 0.0 ohms, which means no lead wire resistance is
				// assumed until a value is set.
				LeadResistance = SensorCapabilities.DefaultLeadResistance;
			}
		/// <summary>
		/// The gage factor. The gage factor is the ratio of the relative change in element resistance RG to the strain E.
		/// </summary>
		public double GageFactor { get; private set; }
		/// <summary>
		/// Gets the nominal gage resistance.
		/// </summary>
		public double GageResistance { get; private set; }
		/// <summary>
		/// Gets the Poisson Ratio.
		/// </summary>
		public double PoissonRatio { get; private set; }
		/// <summary>
		/// Gets the Lead Resistance.
		/// </summary>
		public double LeadResistance { get; private set; }
		}
	}
