using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Analog.Edge.Reference
{
    /// <summary>
    /// Represents the value of the <see cref="ITriggerConfiguration.Parameters"/> property.
    /// </summary>
    public sealed class TriggerParameters : Analog.Edge.TriggerParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerParameters"/> class.
        /// </summary>
        /// <param name="source">
        /// The source terminal for the analog edge trigger.
        /// </param>
        /// <param name="edge">
        /// The edge of the signal from the <paramref name="source"/> that is to be used as the trigger.
        /// </param>
        /// <param name="level">
        /// The level of the signal from the <paramref name="source"/> that is to be used as the trigger.
        /// </param>
        /// <param name="pretriggerSamples">
        /// The number of pretrigger samples to acquire.
        /// </param>
        public TriggerParameters(string source, TriggerEdge edge, double level, long pretriggerSamples)
            : base(source, edge, level)
        {
            // Stored without any range check here; the attribute that feeds this value keeps it
            // between 2 and int.MaxValue.
            PretriggerSamples = pretriggerSamples;
        }

        /// <summary>
        /// Gets the number of pretrigger samples to acquire.
        /// </summary>
        public long PretriggerSamples { get; set; }
    }
}
