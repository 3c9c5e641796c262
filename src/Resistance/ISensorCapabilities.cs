namespace NationalInstruments.InstrumentFramework.AnalogInput.Resistance
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an interface of the resistance sensor capabilities.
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
        /// Gets the default resistance connection type. 
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The resistance connection type.</returns>
        ResistanceConnectionType GetDefaultResistanceConnectionType(string source);

        /// <summary>
        /// Gets the default excitation source.
        /// </summary>
        ExcitationSource GetDefaultExcitationSource(string source);

        /// <summary>
        /// Gets the supported internal excitation values.
        /// </summary>
        IEnumerable<double> GetSupportedInternalExcitationValues(string source);

        /// <summary>
        /// Gets the maximum range.
        /// </summary>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);
    }
}
