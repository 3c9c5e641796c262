namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an interface of the sensor capabilities that have IEPE support.
    /// </summary>
    internal interface ISensorCapabilities : InstrumentFramework.AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets the default IEPE excitation current.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities instance.</param>
        /// <param name="source">The source.</param>
        /// <param name="sensorParameters">The sensor parameters instance that defines the current sensor mode.</param>
        /// <returns>The current excitation value.</returns>
        double GetDefaultIepeExcitationCurrentValue(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the minimum IEPE excitation current.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities instance.</param>
        /// <param name="source">The source.</param>
        /// <param name="sensorParameters">The sensor parameters instance that defines the current sensor mode.</param>
        /// <returns>The current excitation value.</returns>
        double GetMinimumIepeExcitationCurrentValue(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the maximum IEPE excitation current.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities instance.</param>
        /// <param name="source">The source.</param>
        /// <param name="sensorParameters">The sensor parameters instance that defines the current sensor mode.</param>
        /// <returns>The current excitation value.</returns>
        double GetMaximumIepeExcitationCurrentValue(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the supported excitation sources.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The excitation sources.</returns>
        IEnumerable<ExcitationSource> GetSupportedIepeExcitationSources(string source);

        /// <summary>
        /// Gets the supported IEPE excitation currents.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The supported IEPE excitation currents.</returns>
        IEnumerable<double> GetSupportedIepeExcitationCurrentValues(string source);
    }
}
