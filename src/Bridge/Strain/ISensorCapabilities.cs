namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Strain
{
    /// <summary>
    /// This class is an interface of the Bridge sensor capabilities.
    /// </summary>
    public interface ISensorCapabilities : Bridge.ISensorCapabilities, InstrumentFramework.AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets the maximum range.
        /// </summary>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the default gage resistance of the source.
        /// </summary>
        double GetDefaultGageResistance(string source);
    }
}
