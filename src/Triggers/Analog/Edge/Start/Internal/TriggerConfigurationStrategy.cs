/*
 * Supplies the start-trigger part of an analog edge trigger, which adds no attributes: the
 * collection methods return empty sequences and the exchange and update methods do nothing.
 * Parameters are built from the edge configuration's slope and level alone. Driver configure and
 * query calls go to StartTriggerOperations with TriggerType.AnalogEdge, and timing constraints are
 * the fixed start-trigger ones.
 */
#pragma warning disable 419 //Filtering out the cref warning for undefined B# references
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Edge.Internal;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Analog.Edge.Start.Internal
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "We do not consider this to be a reasonable.")]
    internal sealed class TriggerConfigurationStrategy : ITriggerConfigurationStrategy
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Creation has to be kept in sync")]
        public TriggerConfigurationStrategy(IDeviceCapabilities deviceCapabilities, string currentTriggerSource)
        {
            // No additional attributes needed
        }

        public IEnumerable<IAttribute> CollectAdditionalSynchronizedAttributes()
        {
            // Empty, so the edge configuration's synchronized list holds only slope and level.
            return Enumerable.Empty<IAttribute>();
        }

        public IEnumerable<IViewModelAttribute> CreateAdditionalViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            // No additional attributes needed
            return Enumerable.Empty<IViewModelAttribute>();
        }

        public void ExchangeConfigurationForAdditionalAttributes(ConfigurationLexicon sensorLexicon, Newtonsoft.Json.Linq.JContainer container, bool export)
        {
            // No additional attributes needed
        }

        /// <summary>
        /// Nothing is read from the parameters, so no cast happens; the configuration has already
        /// set slope and level.
        /// </summary>
        public void UpdateAdditionalAttributesFromDriverConfiguration(ITriggerParameters triggerParameters)
        {
            // No additional attributes needed
        }

        public ITriggerParameters CreateTriggerParameters(ITriggerConfiguration triggerConfiguration, ITriggerParameters baseTriggerParameters)
        {
            // Throws InvalidCastException unless given the analog edge configuration.
            var triggerConfig = (Analog.Edge.Internal.TriggerConfiguration)triggerConfiguration;
            // Three-argument parameters with no pretrigger count; at defaults this is the base
            // source with Rising and 0.0.
            return new TriggerParameters(baseTriggerParameters.Source, triggerConfig.TriggerSlopeAttribute.CurrentValue, triggerConfig.TriggerLevelAttribute.CurrentValue);
        }

        public void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters)
        {
            // Start trigger operations, where the reference strategy uses reference trigger
            // operations.
            driverOperations.StartTriggerOperations.ConfigureTrigger(TriggerType.AnalogEdge, triggerParameters);
        }

        public void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters)
        {
            driverOperations.StartTriggerOperations.QueryTrigger(TriggerType.AnalogEdge, out triggerParameters);
        }

        public IAutoManageTimingConstraints GetTimingConstraints(ITriggerConfiguration configuration)
        {
            // Ignores the configuration argument, so the result does not depend on any attribute.
            return global::NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal.AutoManageTimingConstraints.CreateStartTriggerTimingConstraints();
        }

        public IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources)
        {
            // Same analog terminal filter that the edge configuration applies itself.
            return deviceCapabilities.GetSupportedAnalogTerminals(sources);
        }
    }
}
