namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.DynamicForce
{
    /// <summary>
    /// This class is an interface of the DynamicForce sensor capabilities.
    /// </summary>
    internal interface ISensorCapabilities : Iepe.ISensorCapabilities, InstrumentFramework.AnalogInput.ISensorCapabilities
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
