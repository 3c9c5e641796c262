namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers
{
    /// <summary>
    /// This class is an interface of the trigger operations.
    /// </summary>
    public interface ITriggerOperations
    {
        /// <summary>
        /// Configures the trigger.
        /// </summary>
        /// <param name="triggerType">The trigger type.</param>
        /// <param name="triggerParameters">The trigger parameters.</param>
        void ConfigureTrigger(TriggerType triggerType, ITriggerParameters triggerParameters);

        /// <summary>
        /// Queries the trigger.
        /// </summary>
        /// <param name="triggerType">The trigger type.</param>
        /// <param name="triggerParameters">The trigger parameters.</param>
        void QueryTrigger(TriggerType triggerType, out ITriggerParameters triggerParameters);

        /// <summary>
        /// Queries the Start Trigger Type.
        /// </summary>
        /// <param name="startTriggerType">trigger type.</param>
        void QueryTriggerType(out TriggerType startTriggerType);
    }
}
