namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Custom
{
    /// <summary>
    /// This class is an interface of the bridge custom sensor capabilities.
    /// </summary>
    public interface ISensorCapabilities : Bridge.ISensorCapabilities, InstrumentFramework.AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets the maximum range.
        /// </summary>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);
    }
}
