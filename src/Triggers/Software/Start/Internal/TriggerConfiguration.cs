/*
 * Configures and queries a software trigger as the start trigger, routing both calls through the
 * driver's start trigger operations.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Software.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Software.Start.Internal
{
    internal class TriggerConfiguration : Software.Internal.TriggerConfiguration
    {
        public TriggerConfiguration(IDeviceCapabilities deviceCapabilities, string currentTriggerSource) 
            : base(deviceCapabilities, currentTriggerSource)
        { }

        /// <summary>
        /// Start trigger constraints leave every required timing field null, so acquisition timing
        /// is not restricted by this trigger.
        /// </summary>
        public override IAutoManageTimingConstraints AutoManageTimingConstraints => Triggers.Internal.AutoManageTimingConstraints.CreateStartTriggerTimingConstraints();

        protected override void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters)
        {
            // Passing TriggerType, which is always Software here, tells the start trigger
            // operations which kind of trigger the parameters describe.
            driverOperations.StartTriggerOperations.ConfigureTrigger(TriggerType, triggerParameters);
        }

        protected override void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters)
        {
            driverOperations.StartTriggerOperations.QueryTrigger(TriggerType, out triggerParameters);
        }
    }
}
