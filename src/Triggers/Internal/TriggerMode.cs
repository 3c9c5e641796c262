namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal
{
    /// <summary>
    /// Enumerates the different types of triggers.  Since many triggers share the same configuration, this allows
    /// the trigger to determine its usage mode.
    /// </summary>
    internal enum TriggerMode
    {
        /// <summary>
        /// Specifies that there are no triggers currently being configured.
        /// </summary>
        None,

        /// <summary>
        /// Specifies that the start trigger is being configured.
        /// </summary>
        Start,

        /// <summary>
        /// Specifies that the reference trigger is being configured.
        /// </summary>
        Reference
    }
}
