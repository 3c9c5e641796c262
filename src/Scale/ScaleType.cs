namespace NationalInstruments.InstrumentFramework.AnalogInput.Scale
{
    /// <summary>
    /// Scale type.
    /// </summary>
    public enum ScaleType
    {
        /// <summary>
        /// No scale enabled.
        /// </summary>
        None,

        /// <summary>
        /// Linear scale type.
        /// </summary>
        Linear
    }
}
