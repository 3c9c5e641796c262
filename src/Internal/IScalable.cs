namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
    using NationalInstruments.Controls;
    using NationalInstruments.InstrumentFramework.AnalogInput.Scale;

    /// <summary>
    /// Implemented by configurations that can apply a scale. ScaleEnabled reflects the on/off
    /// state, and CreateScaledRange derives the range reported once ScaleParameters is applied.
    /// </summary>
    internal interface IScalable
    {
        /// <summary>
        /// Gets the scale enabled.
        /// </summary>
        IBooleanAttribute ScaleEnabled { get; }

        /// <summary>
        /// Gets or sets the scale parameters.
        /// </summary>
        IScaleParameters ScaleParameters { get; set; }

        /// <summary>
        /// Creates the scaled range.
        /// </summary>
        Range<double> CreateScaledRange();
    }
}
