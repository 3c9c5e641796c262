namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermocouple
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an interface of the thermocouple sensor capabilities.
    /// </summary>
    public interface ISensorCapabilities : InstrumentFramework.AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets the supported Cjc Sources.
        /// </summary>
        /// <returns>The supported Cjc Sources.</returns>
        IEnumerable<CjcSource> GetSupportedCjcSources(string source);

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
