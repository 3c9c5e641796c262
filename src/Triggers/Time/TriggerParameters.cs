using System;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Time
{
    /// <summary>
    /// The configuration parameters used to configure a time trigger during the Configure operation.
    /// </summary>
    /// <seealso cref="BaseTriggerParameters" />
    public class TriggerParameters: BaseTriggerParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerParameters"/> class.
        /// </summary>
        /// <param name="time">The time at which to initiate the acquisition.</param>
        public TriggerParameters(DateTime time)
            :base(String.Empty)
        {
            this.Time = time;
        }

        /// <summary>
        /// Gets the time of the trigger.
        /// </summary>
        /// <value>
        /// The time.
        /// </value>
        public DateTime Time { get; private set; }
    }
}
