using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Analog.Window
{
    /// <summary>
    /// Represents the value of the <see cref="ITriggerConfiguration.Parameters"/> property.
    /// </summary>
    public sealed class TriggerParameters : BaseTriggerParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerParameters"/> class.
        /// </summary>
        /// <param name="source">
        /// The source terminal for the analog window trigger.
        /// </param>
        /// <param name="condition">
        /// The condition of the signal from the <paramref name="source"/> that is to be used as the trigger.
        /// </param>
        /// <param name="top">
        /// The upper limit of the window of the signal from the <paramref name="source"/> that is to be used as the trigger.
        /// </param>
        /// <param name="bottom">
        /// The lower limit of the window of the signal from the <paramref name="source"/> that is to be used as the trigger.
        /// </param>
        public TriggerParameters(string source, TriggerWindowCondition condition, double top, double bottom)
            : base(source)
        {
            // Top and Bottom are stored exactly as given; nothing here requires Top to be at least
            // Bottom.
            Condition = condition;
            Top = top;
            Bottom = bottom;
        }

        /// <summary>
        /// Gets the condition of the signal at <see cref="Source"/> over which to acquire data.
        /// </summary>
        public TriggerWindowCondition Condition
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the upper limit of the window of the signal for the analog window trigger for the acquisition to begin or end.
        /// If you set the <see cref="Condition"/> property to the TriggerWindowCondition.Entering value,
        /// set the triggerTop and <see cref="Bottom"/> properties to specify the ranges within which the analog input trigger is not to assert.
        /// The analog input trigger is not asserted against system noise that is outside this range.
        /// </summary>
        public double Top
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the lower limit of the window of the signal for the analog window trigger for the acquisition to begin or end.
        /// If you set the <see cref="Condition"/> property to the TriggerWindowCondition.Entering value,
        /// set the triggerTop and <see cref="Top"/> properties to specify the ranges within which the analog input trigger is not to assert.
        /// The analog input trigger is not asserted against system noise that is outside this range.
        /// </summary>
        public double Bottom
        {
            get;
            set;
        }
    }
}
