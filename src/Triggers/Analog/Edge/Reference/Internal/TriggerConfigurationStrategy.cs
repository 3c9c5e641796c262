/*
 * Supplies the reference-trigger part of an analog edge trigger: one extra pretrigger samples
 * attribute, plus routing of configure and query calls to the driver's ReferenceTriggerOperations
 * with TriggerType.AnalogEdge. The analog edge TriggerConfiguration calls it for each step. When
 * building parameters, this class reads slope and level back from that configuration, so it must
 * receive that exact configuration type. Timing constraints are built from the current pretrigger
 * count.
 */
#pragma warning disable 419 //Filtering out the cref warning for undefined B# references
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Edge.Internal;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Analog.Edge.Reference.Internal
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "We do not consider this to be a reasonable.")]
    internal sealed class TriggerConfigurationStrategy : ITriggerConfigurationStrategy
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Creation has to be kept in sync")]
        public TriggerConfigurationStrategy(IDeviceCapabilities deviceCapabilities, string source)
        {
            // Pretrigger samples accept 2 to int.MaxValue and start at 1000.
            PretriggerSamples = AttributeFactory.CreateIntegerAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                true,
                new HelpSource(this, "TriggerEdge"),
                UnitsFactory.CreateIntegerUnits(Units.Samples),
                2,
                int.MaxValue,
                1000);
        }
      
        private IIntegerAttribute PretriggerSamples { get; set; }

        public IEnumerable<IAttribute> CollectAdditionalSynchronizedAttributes()
        {
            // Iterator that yields the one attribute each time the sequence is enumerated.
            yield return PretriggerSamples;
        }

        public IEnumerable<IViewModelAttribute> CreateAdditionalViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            // Add an additional attribute for the pretrigger samples
            yield return PretriggerSamples.CreateIntegerViewModelAttribute(instrument, parent, Strings.TriggerPretriggerSamples);
        }

        public void ExchangeConfigurationForAdditionalAttributes(ConfigurationLexicon sensorLexicon, JContainer container, bool export)
        {
            // Exchange the pretrigger samples
            sensorLexicon.ExchangeConfiguration(container, sensorLexicon.PretriggerSamples, PretriggerSamples, export);
        }

        public void UpdateAdditionalAttributesFromDriverConfiguration(ITriggerParameters triggerParameters)
        {
            // Hard cast: parameters queried from the driver must be the reference
            // TriggerParameters, otherwise this throws InvalidCastException.
            PretriggerSamples.CurrentValue = ((TriggerParameters)triggerParameters).PretriggerSamples;
        }

        public ITriggerParameters CreateTriggerParameters(ITriggerConfiguration triggerConfiguration, ITriggerParameters baseTriggerParameters)
        {
            // Throws InvalidCastException unless given the analog edge configuration, whose slope
            // and level attributes supply the edge and level.
            var triggerConfig = (Analog.Edge.Internal.TriggerConfiguration)triggerConfiguration;
            // At defaults this yields the base source with Rising, 0.0 and 1000 pretrigger
            // samples.
            return new TriggerParameters(baseTriggerParameters.Source, triggerConfig.TriggerSlopeAttribute.CurrentValue, triggerConfig.TriggerLevelAttribute.CurrentValue, PretriggerSamples.CurrentValue);
        }

        public void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters)
        {
            // Unlike the start strategy, this targets the reference trigger operations.
            driverOperations.ReferenceTriggerOperations.ConfigureTrigger(TriggerType.AnalogEdge, triggerParameters);
        }

        public void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters)
        {  
            driverOperations.ReferenceTriggerOperations.QueryTrigger(TriggerType.AnalogEdge, out triggerParameters);
        }

        public IAutoManageTimingConstraints GetTimingConstraints(ITriggerConfiguration configuration)
        {
            // Rebuilt on each call from the current count, so a changed count shows up the next
            // time constraints are read.
            return global::NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal.AutoManageTimingConstraints.CreateReferenceTriggerTimingConstraints(PretriggerSamples.CurrentValue);
        }

        public IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources)
        {
            // Same analog terminal filter that the edge configuration applies itself.
            return deviceCapabilities.GetSupportedAnalogTerminals(sources);
        }
    }
}
