namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers
{
    /// <summary>
    /// This class is an interface of the trigger parameters.
    /// </summary>
    public interface ITriggerParameters
    {
        /// <summary>
        /// Gets the source.
        /// </summary>
        string Source { get; }
    }
}
