using System;
using System.Collections.Generic;
using System.Linq;

using NationalInstruments.Core;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge
{
    /// <summary>
    /// Base class for sensor capabilities with bridge sensors.
    /// </summary>
    public abstract class SensorCapabilities : AnalogInput.SensorCapabilities, ISensorCapabilities, AnalogInput.ISensorCapabilities
    {
        #region Constants

        /// <summary>
        /// Bridge Default initial voltage.
        /// </summary>
        public const double DefaultInitialVoltage = 0.0;

        /// <summary>
        /// Bridge Default gain adjustment.
        /// </summary>
        public const double DefaultGainAdjustment = 1.0;

        /// <summary>
        /// Bridge Default external excitation voltage.
        /// </summary>
        public const double DefaultExternalExcitationVoltage = 2.5;

        /// <summary>
        ///  Bridge Default shunt element location.
        /// </summary>
        public const ShuntElementLocation DefaultShuntElementLocation = ShuntElementLocation.R3;

        /// <summary>
        /// Bridge Default shunt calibration resistance.
        /// </summary>
        public const double DefaultShuntCalibrationResistance = 1e5;

        /// <summary>
        /// Bridge Default shunt calibration source.
        /// </summary>
        public const ShuntCalibrationSource DefaultShuntCalibrationSource = ShuntCalibrationSource.Internal;

        /// <summary>
        /// Bridge Default shunt calibration select.
        /// </summary>
        public const ShuntCalibrationSelect DefaultShuntCalibrationSelect = ShuntCalibrationSelect.A;

        #endregion

        #region Private Fields

        /// <summary>
        /// The defaults and supported lists are the same for every source; the source argument of
        /// the methods below is not used.
        /// </summary>
        private readonly IEnumerable<BridgeConfiguration> supportedBridgeConfigurations;
        private readonly IEnumerable<ExcitationSource> supportedExcitationSources;
        private readonly IEnumerable<double> supportedExcitationVoltages;
        private readonly bool supportsShuntCalibration;
        private readonly IEnumerable<ShuntCalibrationSelect> supportedShuntCalibrationSelectValues;
        private readonly IEnumerable<ShuntElementLocation> supportedShuntElementLocations;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorCapabilities"/> class.
        /// </summary>
        /// <param name="sources">The <see cref="IDeviceChannel.Sources"/> for the channel.</param>
        /// <param name="units">A collection of <see cref="Units"/> that the channel supports.</param>
        /// <param name="supportedBridgeConfigurations">A collection of <see cref="BridgeConfiguration"/> that the channel supports.</param>
        /// <param name="supportedExcitationSources">A collection of <see cref="ExcitationSource"/> that the channel supports.</param>
        /// <param name="supportedExcitationVoltages">A collection of <see cref="ExcitationVoltage"/> that the channel supports.</param>
        /// <param name="supportsShuntCalibration">A value indicating if the channel supports shunt calibration.</param>
        /// <param name="supportedShuntCalibrationSelectValues">A collection of <see cref="ShuntCalibrationSelect"/> that the channel supports.</param>
        /// <param name="supportedShuntElementLocations">A collection of <see cref="ShuntElementLocation"/> that the channel supports.</param>
        protected SensorCapabilities(IEnumerable<string> sources,
                                     IEnumerable<Units> units,
                                     IEnumerable<BridgeConfiguration> supportedBridgeConfigurations,
                                     IEnumerable<ExcitationSource> supportedExcitationSources,
                                     IEnumerable<double> supportedExcitationVoltages,
                                     bool supportsShuntCalibration,
                                     IEnumerable<ShuntCalibrationSelect> supportedShuntCalibrationSelectValues,
                                     IEnumerable<ShuntElementLocation> supportedShuntElementLocations)
            : base(sources, units)
        {
            this.supportedBridgeConfigurations = supportedBridgeConfigurations;
            this.supportedExcitationSources = supportedExcitationSources;
            this.supportedExcitationVoltages = supportedExcitationVoltages;
            this.supportsShuntCalibration = supportsShuntCalibration;
            this.supportedShuntCalibrationSelectValues = supportedShuntCalibrationSelectValues;
            this.supportedShuntElementLocations = supportedShuntElementLocations;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the default <see cref="BridgeConfiguration"/> for the specified source.
        /// </summary>
        /// <param name="source">The source for which to get the default bridge configuration.</param>
        /// <returns>The default bridge configuration.</returns>
        public BridgeConfiguration GetDefaultBridgeConfiguration(string source)
        {
            // The first configured entry is the default, so the order given to the constructor
            // matters; an empty list throws InvalidOperationException.
            return supportedBridgeConfigurations.First();
        }

        /// <summary>
        /// Gets the default <see cref="ExcitationSource"/> for the specified source.
        /// </summary>
        /// <param name="source">The source for which to get the default excitation source.</param>
        /// <returns>The default excitation source.</returns>
        public ExcitationSource GetDefaultExcitationSource(string source)
        {
            return supportedExcitationSources.First();
        }

        /// <summary>
        /// Gets the default excitation voltage for the specified source.
        /// </summary>
        /// <param name="source">The source for which to get the default excitation voltage.</param>
        /// <returns>The default excitation voltage.</returns>
        public double GetDefaultExcitationVoltage(string source)
        {
            // With internal excitation, the default is the first non-zero voltage, or 0 if every
            // listed voltage is zero or the list is empty. Without internal excitation it is the
            // fixed 2.5.
            return supportedExcitationSources.Contains(ExcitationSource.Internal)
                ? supportedExcitationVoltages.FirstOrDefault(excitationValue => excitationValue != 0)
                : DefaultExternalExcitationVoltage;
        }

        /// <summary>
        /// Gets the supported <see cref="BridgeConfiguration"/> for the specified source.
        /// </summary>
        /// <param name="source">The source for which to get the supported bridge configuration.</param>
        /// <returns>A list of supported bridge configurations.</returns>
        public IEnumerable<BridgeConfiguration> GetSupportedBridgeConfigurations(string source)
        {
            return supportedBridgeConfigurations;
        }

        /// <summary>
        /// Gets the supported <see cref="ExcitationSource"/> for the specified source.
        /// </summary>
        /// <param name="source">The source for which to get the supported excitation sources.</param>
        /// <returns>A list of supported excitation sources.</returns>
        public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
        {
            return supportedExcitationSources;
        }

        /// <summary>
        /// Gets the supported excitation voltages for the specified source.
        /// </summary>
        /// <param name="source">The source for which to get the supported excitation voltages.</param>
        /// <returns>A list of supported excitation voltages.</returns>
        public IEnumerable<double> GetSupportedExcitationVoltages(string source)
        {
            return supportedExcitationVoltages;
        }

        /// <summary>
        /// Gets a value indicating whether the specified source supports shunt calibration.
        /// </summary>
        /// <param name="source">The source to test.</param>
        /// <returns><value>True</value> if the source supports shunt calibration; otherwise, <value>false</value>.</returns>
        public bool SupportsShuntCalibration(string source)
        {
            return supportsShuntCalibration;
        }

        /// <summary>
        /// Gets the supported shunt calibration select values for the specified source.
        /// </summary>
        /// <param name="source">The source for which to get the supported shunt calibration select values.</param>
        /// <returns>A list of supported shunt calibration select values.</returns>
        public IEnumerable<ShuntCalibrationSelect> GetSupportedShuntCalibrationSelectValues(string source)
        {
            return supportedShuntCalibrationSelectValues;
        }

        /// <summary>
        /// Gets the supported shunt element locations for the specified source.
        /// </summary>
        /// <param name="source">The source for which to get the supported shunt element locations.</param>
        /// <returns>A list of supported shunt element locations.</returns>
        public IEnumerable<ShuntElementLocation> GetSupportedShuntElementLocations(string source)
        {
            return supportedShuntElementLocations;
        }

        /// <summary>
        /// Gets the supported shunt calibration resistances for the specified source.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities.</param>
        /// <param name="source">The source for which to get the supported shunt calibration resistances.</param>
        /// <param name="sensorParameters">The sensor parameters.</param>
        /// <returns>A list of supported shunt calibration resistances.</returns>
        public IEnumerable<double> GetSupportedShuntCalibrationResistances(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters)
        {
            // Shunt resistances depend on the sensor parameters, so they are asked of the source's
            // capabilities rather than stored here. The cast fails when the source capabilities do
            // not use the bridge interface.
            return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(source))
                .GetShuntCalibrationResistancesForSensor(sensorParameters);
        }

        /// <summary>
        /// Gets the supported shunt calibration sources for the specified source.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities.</param>
        /// <param name="source">The source for which to get the supported shunt calibration sources.</param>
        /// <param name="sensorParameters">The sensor parameters.</param>
        /// <returns>A list of supported shunt calibration sources.</returns>
        public IEnumerable<ShuntCalibrationSource> GetSupportedShuntCalibrationSources(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters)
        {
            return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(source))
                .GetShuntCalibrationSourcesForSensor(sensorParameters);
        }
        #endregion
    }
}
