using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell {
    /// <summary>
    /// Represents a force, pressure, or torque loadcell sensor supported by hardware.
    /// </summary>
    public sealed class SensorCapabilities : Bridge.SensorCapabilities, ISensorCapabilities {
        /// <summary>
        /// Average nominal bridge resistance in ohms.
        /// </summary>
        public const double DefaultBridgeResistance = 350.0;

        /// <summary>
        /// Returned for every source, whatever source argument is passed; DefaultBridgeResistance
        /// only seeds default parameters.
        /// </summary>
        private readonly double defaultBridgeResistance;

		/// <summary>
		/// Constructs a new instance of SensorCapabilities.
		/// </summary>
		/// <param name="sources">The list of sources that support the sensor.</param>
		/// <param name="units">The list of units supported by the sensor.</param>
		/// <param name="supportedBridgeConfigurations">The list of bridge configurations supported by the sensor.</param>
		/// <param name="supportedExcitationSources">The list of excitation sources supported by the sensor.</param>
		/// <param name="supportedExcitationVoltages">The list of excitation voltages supported by the sensor.</param>
		/// <param name="supportsShuntCalibration">Indicates whether or not the sensor supports shunt calibration.</param>
		/// <param name="supportedShuntCalibrationSelectValues">The list of shunt calibration select values supported by the sensor.</param>
		/// <param name="supportedShuntElementLocations">The list of shunt element locations supported by the sensor.</param>
		/// <param name="defaultBridgeResistance">The default bridge resistance for the sources that support the sensor.</param>
		public SensorCapabilities([NotNull] IEnumerable<string> sources,
			[NotNull] IEnumerable<Units> units,
			[NotNull] IEnumerable<BridgeConfiguration> supportedBridgeConfigurations,
			[NotNull] IEnumerable<ExcitationSource> supportedExcitationSources,
			[NotNull] IEnumerable<double> supportedExcitationVoltages,
			bool supportsShuntCalibration,
			[CanBeNull] IEnumerable<ShuntCalibrationSelect> supportedShuntCalibrationSelectValues,
			[CanBeNull] IEnumerable<ShuntElementLocation> supportedShuntElementLocations,
			double defaultBridgeResistance) : 
			base(sources, units, supportedBridgeConfigurations, supportedExcitationSources, supportedExcitationVoltages, supportsShuntCalibration, supportedShuntCalibrationSelectValues, supportedShuntElementLocations) {
			// The value is stored as given; no range check is made here.
			this.defaultBridgeResistance = defaultBridgeResistance;
		}

		/// <summary>
		/// Retrieves the default sensor parameters.
		/// </summary>
		public static SensorParameters GetDefaultSensorParameters(SensorType sensorType)
			=> new SensorParameters(sensorType);

		/// <summary>
		/// Values are in V/V: force 4.0/1000 = 0.004, pressure 20.0/1000 = 0.02, torque 1.0/1000 =
		/// 0.001. Any sensor type without an entry makes the lookup throw KeyNotFoundException.
		/// </summary>
		internal static readonly IDictionary<SensorType, double> DefaultRatiometricSensitivityForSensorType = new Dictionary<SensorType, double>
		{
			{SensorType.BridgeForce, 4.0 / 1000},
			{SensorType.BridgePressure, 20.0 / 1000},
			{SensorType.BridgeTorque, 1.0 / 1000},

		};

		/// <summary>
		/// Retrieves the default ratiometric sensitivity of the sensor.
		/// </summary>
		/// <returns>The default ratiometric sensitivity in V/V that a force, pressure, or torque sensor produces
		/// for each unit of measurement.</returns>
		public static double GetDefaultRatiometricSensitivity(SensorType sensorType)
			=> DefaultRatiometricSensitivityForSensorType[sensorType];

		/// <summary>
		/// Retrieves the maximum range supported by the device.
		/// </summary>
		/// <param name="deviceCapabilities">The device capabilities to use to query for the range.</param>
		/// <param name="channelParameters">The channel parameters to use to query for the range.</param>
		/// <param name="sensorParameters">The sensor parameters to use to query for the range.</param>
		/// <returns>The maximum range supported by by the device</returns>
		public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities,
			IChannelParameters channelParameters, ISensorParameters sensorParameters)
			=>
			((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source))
				.RangesForSensor(channelParameters, sensorParameters).Last();

		/// <summary>
		/// Retrieves the default bridge resistance of the sensor. Resistance depends on the current source.
		/// </summary>
		/// <param name="source">The source for which to query the default bridge resistance.</param>
		/// <returns>The default resistance on the current source.</returns>
		public double GetDefaultBridgeResistance(string source)
			=> this.defaultBridgeResistance;
		}
	}
