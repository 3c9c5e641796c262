namespace NationalInstruments.InstrumentFramework.AnalogInput.AccelerationFourWire
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an interface of the AccelerationFourWire sensor capabilities.
    /// </summary>
    public interface ISensorCapabilities : InstrumentFramework.AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets the default excitation.
        /// </summary>
        /// <param name="source">The source.</param>
        double GetDefaultExcitationVoltage(string source);

        /// <summary>
        /// Gets the default excitation source.
        /// </summary>
        ExcitationSource GetDefaultExcitationSource(string source);

        /// <summary>
        /// Gets the supported excitation sources.
        /// </summary>
        IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source);

        /// <summary>
        /// Gets the supported excitation voltages.
        /// </summary>
        IEnumerable<double> GetSupportedExcitationVoltages(string source);

        /// <summary>
        /// Gets all supported sensitivity units.
        /// </summary>
        IEnumerable<Units> GetSupportedSensitivityUnits(string source);

        /// <summary>
        /// Gets the default sensitivity units.
        /// </summary>
        Units GetDefaultSensitivityUnits(string source);

        /// <summary>
        /// Gets the maximum range.
        /// </summary>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);
    }
}
