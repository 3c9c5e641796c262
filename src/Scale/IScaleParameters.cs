namespace NationalInstruments.InstrumentFramework.AnalogInput.Scale
{
    /// <summary>
    /// This class is an interface of the scale parameters
    /// </summary>
    public interface IScaleParameters
    {
        /// <summary>
        /// Gets the scale type.
        /// </summary>
        ScaleType ScaleType { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the scale is enabled.
        /// </summary>
        bool Enabled { get; set; }
    }
}
