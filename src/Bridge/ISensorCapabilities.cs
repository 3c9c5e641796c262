namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an interface of the bridge sensor capabilities.
    /// </summary>
    public interface ISensorCapabilities : InstrumentFramework.AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets the default excitation.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The excitation value.</returns>
        double GetDefaultExcitationVoltage(string source);

        /// <summary>
        /// Gets the default bridge configuration.
        /// </summary>
        /// <returns>The bridge configuration.</returns>
        BridgeConfiguration GetDefaultBridgeConfiguration(string source);

        /// <summary>
        /// Gets the default excitation source.
        /// </summary>
        /// <returns>The excitation source.</returns>
        ExcitationSource GetDefaultExcitationSource(string source);

        /// <summary>
        /// Gets the supported bridge configurations.
        /// </summary>
        /// <returns>The BridgeConfiguration.</returns>
        IEnumerable<BridgeConfiguration> GetSupportedBridgeConfigurations(string source);

        /// <summary>
        /// Gets the supported excitation sources.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The excitation sources.</returns>
        IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source);

        /// <summary>
        /// Gets the supported excitation voltages.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The excitation values.</returns>
        IEnumerable<double> GetSupportedExcitationVoltages(string source);

        /// <summary>
        /// Returns true if the given source supports shunt calibration.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>True if the given source supports shunt calibration, false otherwise.</returns>
        bool SupportsShuntCalibration(string source);

        /// <summary>
        /// Gets the available shunt calibrations; empty if none.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The available shunt calibration values.</returns>
        IEnumerable<ShuntCalibrationSelect> GetSupportedShuntCalibrationSelectValues(string source);

        /// <summary>
        /// Gets the supported bridge locations.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The shunt element locations.</returns>
        IEnumerable<ShuntElementLocation> GetSupportedShuntElementLocations(string source);

        /// <summary>
        /// Gets the supported shunt calibration resistances. If the source does not
        /// support shunt calibration, returns empty enumerable.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities instance.</param>
        /// <param name="source">The source.</param>
        /// <param name="sensorParameters">The bridge sensor parameters.</param>
        /// <returns>The shunt calibration resistances.</returns>
        IEnumerable<double> GetSupportedShuntCalibrationResistances(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the supported shunt calibration sources. If the source does not
        /// support shunt calibration, returns empty enumerable.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities instance.</param>
        /// <param name="source">The source.</param>
        /// <param name="sensorParameters">The bridge sensor parameters.</param>
        /// <returns>The supported shunt calibration sources.</returns>
        IEnumerable<ShuntCalibrationSource> GetSupportedShuntCalibrationSources(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters);
    }
}
