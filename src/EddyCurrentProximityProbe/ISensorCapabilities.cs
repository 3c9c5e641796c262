namespace NationalInstruments.InstrumentFramework.AnalogInput.EddyCurrentProximityProbe
{
    /// <summary>
    /// This class is an interface of the eddy current proximity probe sensor capabilities.
    /// </summary>
    public interface ISensorCapabilities : InstrumentFramework.AnalogInput.ISensorCapabilities
    {
        /// <summary>
        /// Gets or sets the sensor bandwidth in Hz.
        /// </summary>
        double SensorBandwidth { get; set; }

        /// <summary>
        /// Gets the sensor bandwidth in Hz.
        /// </summary>
        /// <param name="source">The source.</param>
        double GetSensorBandwidth(string source);

        /// <summary>
        /// Gets the maximum range.
        /// </summary>
        IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters);
    }
}
