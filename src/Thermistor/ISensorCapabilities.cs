namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermistor
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an interface of the Thermistor sensor capabilities.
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
        IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source, ThermistorExcitationType currentThermistorExcitationType);

        /// <summary>
        /// Get Default Excitation Value of a given source and thermistor type.
        /// </summary>
        double GetDefaultExcitationValue(string source, ThermistorExcitationType thermistorExcitationType);

        /// <summary>
        /// Gets the default range.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The default range.</returns>
        IRange GetDefaultRange(string source);

        /// <summary>
        /// Get Maximum Range.
        /// </summary>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);
    }
}
