/*
 * Runs the shared configure and query sequence for a trigger and hands each step to abstract
 * members that subclasses fill in. Configure first builds parameters with CreateTriggerParameters,
 * then sends them to the driver through ConfigureTriggerWithParameters, then records their source.
 * Query reads parameters from the driver, lets the subclass copy them into its attributes, then
 * records the source. PreviousSource is seeded by the constructor and is the one piece of state
 * kept across calls.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal
{
    /// <summary>
    /// Implements the core behavior required of a trigger configuration.
    /// </summary>
    internal abstract class BaseTriggerConfiguration: ITriggerConfiguration, IConfigurationExchange
    {
        protected BaseTriggerConfiguration(string currentTriggerSource)
        {
            // Seeds the remembered source so a subclass can build parameters before any Configure
            // or Query has run.
            PreviousSource = currentTriggerSource;
        }

        public string PreviousSource { get; set; }
        public abstract IAutoManageTimingConstraints AutoManageTimingConstraints { get; }

        public abstract TriggerType TriggerType { get; }

        public void Configure(IDriverOperations driverOperations, ITriggerParameters baseTriggerParameters)
        {
            var triggerParameters = CreateTriggerParameters(baseTriggerParameters);
            ConfigureTriggerWithParameters(driverOperations, triggerParameters);
            // A null source keeps the last known source. An empty string is not null, so time
            // trigger parameters, which carry String.Empty, overwrite it with an empty source.
            if (triggerParameters.Source != null)
            {
                PreviousSource = triggerParameters.Source;
            }
        }

        public void Query(IDriverOperations driverOperations, out ITriggerParameters baseTriggerParameters)
        {
            QueryTriggerParameters(driverOperations, out baseTriggerParameters);
            // Driver values reach the attributes before the source is recorded. A subclass that
            // casts here expects the driver to return its own parameter type.
            UpdateAttributesFromDriverConfiguration(baseTriggerParameters);
            if (baseTriggerParameters.Source != null)
            {
                PreviousSource = baseTriggerParameters.Source;
            }
        }

        public abstract bool HasSource { get; }

        public abstract IEnumerable<IAttribute> CollectSynchronizedAttributes();

        public abstract IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent);

        public abstract void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);

        public abstract IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources);

        protected abstract void UpdateAttributesFromDriverConfiguration(ITriggerParameters triggerParameters);

        protected abstract ITriggerParameters CreateTriggerParameters(ITriggerParameters baseTriggerParameters);

        protected abstract void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters);

        protected abstract void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters);
    }
}
