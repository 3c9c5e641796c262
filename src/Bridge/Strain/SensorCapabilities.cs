using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations; 

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Strain {
	/// <summary>
	/// Represents a bridge strain sensor supported by hardware.
	/// </summary>
	public sealed class SensorCapabilities : Bridge.SensorCapabilities, ISensorCapabilities {
        /// <summary>
        /// The default lead resistance in ohms.
        /// </summary>
        public const double DefaultLeadResistance = 0.0;

        /// <summary>
		/// The default gage factor.
		/// </summary>
		public const double DefaultGageFactor = 2.0;

		/// <summary>
		/// The default gage resistance in ohms.
		/// </summary>
		public const double DefaultGageResistance = 350.0;

		/// <summary>
		/// The default Poisson Ratio.
		/// </summary>
		public const double DefaultPoissonRatio = 0.3;

		/// <summary>
		/// Kept per instance, so each set of sources can have its own default; the
		/// DefaultGageResistance constant only seeds new SensorParameters.
		/// </summary>
		private readonly double defaultGageResistance;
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
		/// <param name="defaultGageResistance">The default gage resistance for the sources that support the sensor.</param>
		public SensorCapabilities([NotNull] IEnumerable<string> sources,
			[NotNull] IEnumerable<Units> units,
			[NotNull] IEnumerable<BridgeConfiguration> supportedBridgeConfigurations,
			[NotNull] IEnumerable<ExcitationSource> supportedExcitationSources,
			[NotNull] IEnumerable<double> supportedExcitationVoltages,
			bool supportsShuntCalibration,
			[CanBeNull] IEnumerable<ShuntCalibrationSelect> supportedShuntCalibrationSelectValues,
			[CanBeNull] IEnumerable<ShuntElementLocation> supportedShuntElementLocations,
			double defaultGageResistance) : 
			base(sources, units, supportedBridgeConfigurations, supportedExcitationSources, supportedExcitationVoltages, supportsShuntCalibration, supportedShuntCalibrationSelectValues, supportedShuntElementLocations)
			{
				// The value is stored as given; no range check is made here.
				this.defaultGageResistance = defaultGageResistance;
			}
		/// <summary>
		/// Retrieves the default sensor parameters.
		/// </summary>
		public static SensorParameters DefaultSensorParameters => new SensorParameters();
		/// <summary>
		/// Retrieves the maximum range supported by the device.
		/// </summary>
		/// <param name="deviceCapabilities">The device capabilities to use to query for the range.</param>
		/// <param name="channelParameters">The channel parameters to use to query for the range.</param>
		/// <param name="sensorParameters">The sensor parameters to use to query for the range.</param>
		/// <returns>The maximum range supported by by the device</returns>
		public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities,
			IChannelParameters channelParameters, ISensorParameters sensorParameters)
			=> ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source))
				.RangesForSensor(channelParameters, sensorParameters).Last();

        /// <summary>
        /// Retrieves the default gage resistance of the sensor. Gage resistance depends on the current source.
        /// </summary>
        /// <param name="source">The source for which to query the default gage resistance.</param>
        /// <returns>The default gage resistance on the current source.</returns>
        public double GetDefaultGageResistance(string source)
			=> this.defaultGageResistance;
		}
	}
