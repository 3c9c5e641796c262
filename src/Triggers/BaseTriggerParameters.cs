namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers
{
    /// <summary>
    /// This base class provides base and default implementations
    /// for the members of the <see cref="ITriggerParameters"/> interface.
    /// </summary>
    public class BaseTriggerParameters : ITriggerParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseTriggerParameters"/> class.
        /// </summary>
        /// <param name="source">The trigger source.</param>
        public BaseTriggerParameters(string source)
        {
            // Null is allowed; BaseTriggerConfiguration then keeps its previous source.
            this.Source = source;
        }

        /// <inheritdoc/>
        public string Source { get; set; }
    }
}
