using NationalInstruments.InstrumentFramework.Timing;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal
{
    /// <summary>
    /// Defines an immutable set of timing contraints imposed on the acquisition by a trigger.
    /// </summary>
    internal sealed class AutoManageTimingConstraints : IAutoManageTimingConstraints
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="AutoManageTimingConstraints"/> class from being created.
        /// </summary>
        private AutoManageTimingConstraints()
        { }

        public TimingMode? RequiredTimingMode { get; private set; }

        public long? RequiredSampleCount { get; private set; }

        public TimingType? RequiredTimingType { get; private set; }

        /// <summary>
        /// Creates the timing constraints for the noop trigger.
        /// </summary>
        /// <returns>The constraints imposed by the noop trigger type.</returns>
        public static IAutoManageTimingConstraints CreateNoopTriggerTimingConstraints()
        {
            return new AutoManageTimingConstraints();
        }

        /// <summary>
        /// Creates the timing constraints for a start trigger.
        /// </summary>
        /// <returns>The constraints imposed by a start trigger.</returns>
        public static IAutoManageTimingConstraints CreateStartTriggerTimingConstraints()
        {
            // Currently identical to the noop constraints, with nothing required.
            return new AutoManageTimingConstraints();
        }

        /// <summary>
        /// Creates the timing constraints for a reference trigger.
        /// </summary>
        /// <param name="pretriggerSamples">The number of samples before the trigger.</param>
        /// <returns>The constraints imposed by a reference trigger.</returns>
        public static IAutoManageTimingConstraints CreateReferenceTriggerTimingConstraints(long pretriggerSamples)
        {
            return new AutoManageTimingConstraints
            {
                RequiredTimingMode = TimingMode.ConstantSampleCount,
                RequiredSampleCount = pretriggerSamples * 2
            };
        }
    }
}
