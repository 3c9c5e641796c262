namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell
{
    /// <summary>
    /// This class is an interface of the Load Cell sensor capabilities.
    /// </summary>
    public interface ISensorCapabilities : Bridge.ISensorCapabilities, InstrumentFramework.AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets the maximum range.
        /// </summary>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);

        /// <summary>
        /// Gets the default bridge resistance of the source.
        /// </summary>
        double GetDefaultBridgeResistance(string source);
    }
}
