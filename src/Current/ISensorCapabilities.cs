namespace NationalInstruments.InstrumentFramework.AnalogInput.Current
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an abstraction of the current sensor capabilities.
    /// </summary>
    public interface ISensorCapabilities : InstrumentFramework.AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets the supported shunt locations given the connection type.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities instance.</param>
        /// <param name="source">The source.</param>
        /// <param name="defaultLocation">Returns the default source.</param>
        /// <returns>The supported shunt locations.</returns>
        IEnumerable<ShuntLocation> GetSupportedShuntLocations(IDeviceCapabilities deviceCapabilities, string source, out ShuntLocation defaultLocation);

        /// <summary>
        /// Gets the default shunt of the source.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities instance.</param>
        /// <param name="source">The source.</param>
        /// <returns>The supported shunt values.</returns>
        double GetDefaultShuntValue(IDeviceCapabilities deviceCapabilities, string source);

        /// <summary>
        /// Gets the maximum range.
        /// </summary>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);
    }
}
