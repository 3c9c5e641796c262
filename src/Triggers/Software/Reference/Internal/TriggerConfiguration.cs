/*
 * Configures and queries a software trigger as the reference trigger, routing both calls through
 * the driver's reference trigger operations.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Software.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Software.Reference.Internal
{
    internal class TriggerConfiguration : Software.Internal.TriggerConfiguration
    {
        public TriggerConfiguration(IDeviceCapabilities deviceCapabilities, string currentTriggerSource)
            : base(deviceCapabilities, currentTriggerSource)
        { }

        /// <summary>
        /// Uses the noop constraints, whose required timing mode, sample count and timing type are
        /// all null, so this trigger places no limit on acquisition timing.
        /// </summary>
        public override IAutoManageTimingConstraints AutoManageTimingConstraints => Triggers.Internal.AutoManageTimingConstraints.CreateNoopTriggerTimingConstraints();

        protected override void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters)
        {
            driverOperations.ReferenceTriggerOperations.ConfigureTrigger(TriggerType, triggerParameters);
        }

        protected override void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters)
        {
            // TriggerType is Software here, so the driver is asked for the software reference
            // trigger's parameters.
            driverOperations.ReferenceTriggerOperations.QueryTrigger(TriggerType, out triggerParameters);
        }
    }
}
