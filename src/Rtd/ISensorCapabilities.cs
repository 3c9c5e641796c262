namespace NationalInstruments.InstrumentFramework.AnalogInput.Rtd
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an interface of the rtd sensor capabilities.
    /// </summary>
    public interface ISensorCapabilities : InstrumentFramework.AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets the supported resistance connection types.
        /// </summary>
        /// <param name="source">The source.</param>
        IEnumerable<ResistanceConnectionType> GetSupportedResistanceConnectionTypes(string source);

        /// <summary>
        /// Gets the supported excitation sources.
        /// </summary>
        IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source);

        /// <summary>
        /// Gets the supported RTD types.
        /// </summary>
        IEnumerable<RtdType> GetSupportedRtdTypes(string source);

        /// <summary>
        /// Gets the supported internal excitation values.
        /// </summary>
        IEnumerable<double> GetSupportedInternalExcitationValues(string source);

        /// <summary>
        /// Gets the default range.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The default range.</returns>
        IRange GetDefaultRange(string source);

        /// <summary>
        /// Gets the maximum range.
        /// </summary>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);
    }
}
