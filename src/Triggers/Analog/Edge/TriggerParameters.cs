using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Analog.Edge
{
    /// <summary>
    /// Represents the value of the <see cref="ITriggerConfiguration.Parameters"/> property.
    /// </summary>
    public class TriggerParameters : BaseTriggerParameters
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
        public TriggerParameters(string source, TriggerEdge edge, double level)
            : base(source)
        {
            // Stored as given, with no validation.
            this.Edge = edge;
            Level = level;
        }

        /// <summary>
        /// Gets the edge of the signal at <see cref="Source"/> over which to acquire data.
        /// </summary>
        public TriggerEdge Edge
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the level of the signal at <see cref="Source"/> over which to acquire data.
        /// </summary>
        public double Level
        {
            get;
            set;
        }
    }
}
