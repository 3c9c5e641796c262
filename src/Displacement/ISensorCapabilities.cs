namespace NationalInstruments.InstrumentFramework.AnalogInput.Displacement
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an interface of the Displacement sensor capabilities.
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
        /// Gets the default excitation frequency.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The excitation frequency.</returns>
        double GetDefaultExcitationFrequency(string source);

        /// <summary>
        /// Gets the default excitation source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The excitation source.</returns>
        ExcitationSource GetDefaultExcitationSource(string source);

        /// <summary>
        /// Gets the default excitation wire mode.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The excitation wire mode.</returns>
        ExcitationWireMode GetDefaultExcitationWireMode(string source);

        /// <summary>
        /// Gets the supported excitation sources.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The excitation sources.</returns>
        IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source);

        /// <summary>
        /// Gets the supported excitation values.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The excitation values.</returns>
        IEnumerable<double> GetSupportedExcitationVoltages(string source);

        /// <summary>
        /// Gets the supported Excitation Wire Mode.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The supported excitation wire modes.</returns>
        IEnumerable<ExcitationWireMode> GetSupportedExcitationWireModes(string source);

        /// <summary>
        /// Gets the maximum range.
        /// </summary>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);
    }
}
