using NationalInstruments.InstrumentFramework.AnalogInput.Advanced;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Utilities
{
    /// <summary>
    /// Helpers for <see cref="TriggerType"/>.
    /// </summary>
    internal static class TriggerTypeExtensions
    {
        /// <summary>
        /// Gets whether the trigger type watches an analog signal.
        /// </summary>
        public static bool IsAnalog(this TriggerType triggerType)
        {
            return triggerType == TriggerType.AnalogEdge || triggerType == TriggerType.AnalogWindow;
        }
    }
}
