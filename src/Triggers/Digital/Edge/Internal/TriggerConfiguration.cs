/*
 * Represents a digital edge trigger as a single edge attribute and forwards everything else to an
 * injected strategy, including terminal filtering, which the analog edge configuration does
 * itself. Attribute collection, view model creation and configuration exchange handle the edge
 * first, then add or run the strategy's part. Parameter creation, driver configure and query calls
 * and timing constraints come from the strategy. Reading driver state back sets the edge here,
 * then passes the same parameters on to the strategy.
 */
#pragma warning disable 419 //Filtering out the cref warning for undefined B# references
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Edge.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Digital.Edge.Internal
{
    internal sealed class TriggerConfiguration : NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal.BaseTriggerConfiguration
    {
        /// <summary>
        /// Set once by the constructor without a null check, so every strategy-backed member fails
        /// with NullReferenceException if it is null.
        /// </summary>
        private readonly ITriggerConfigurationStrategy configurationStrategy;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Creation tradeoff for perf")]
        public TriggerConfiguration(IDeviceCapabilities deviceCapabilities, string currentTriggerSource, ITriggerConfigurationStrategy configurationStrategy)
            : base(currentTriggerSource)
        {
            this.configurationStrategy = configurationStrategy;
         
            // Edge starts at Rising, and its labels come from the EdgeRising and EdgeFalling text.
            TriggerEdgeAttribute = AttributeFactory.CreateEnumAttribute<TriggerEdge>(
                AttributeAccessBehavior.MonitorModeReadOnly,
                true,
                new HelpSource(this, "TriggerEdge"),

                new Dictionary<TriggerEdge, string>()
                {
                            { TriggerEdge.Rising, Strings.EdgeRising },
                            { TriggerEdge.Falling, Strings.EdgeFalling },
                },

                TriggerEdge.Rising);
        }

        public override TriggerType TriggerType
        {
            get { return TriggerType.DigitalEdge; }
        }

        public override IAutoManageTimingConstraints AutoManageTimingConstraints
        {
            // Asked of the strategy on every read, so the constraints follow its current state.
            get { return this.configurationStrategy.GetTimingConstraints(this); }
        }

        public override bool HasSource
        {
            get { return true; }
        }

        public IEnumAttribute<TriggerEdge> TriggerEdgeAttribute
        {
            get;
            private set;
        }

        public sealed override IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // Edge first, then the strategy's extras in the order the strategy yields them.
            var triggerAttributes = new List<IAttribute> { TriggerEdgeAttribute };
            triggerAttributes.AddRange(this.configurationStrategy.CollectAdditionalSynchronizedAttributes());
            return triggerAttributes;
        }

        public sealed override IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            var viewModelAttributes = new List<IViewModelAttribute>() { TriggerEdgeAttribute.CreateEnumViewModelAttribute(instrument, parent, Strings.TriggerEdge)};
            // Strategy view models follow the edge view model, in the same order as the
            // synchronized attributes.
            viewModelAttributes.AddRange(this.configurationStrategy.CreateAdditionalViewModelAttributes(instrument, parent));
            return viewModelAttributes;
        }

        public sealed override void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Throws InvalidCastException if the lexicon is another IConfigurationLexicon
            // implementation.
            var sensorLexicon = (ConfigurationLexicon)lexicon;
            sensorLexicon.ExchangeConfiguration(container, sensorLexicon.TriggerEdge, TriggerEdgeAttribute, export);

            // Strategy attributes are exchanged after the edge, in the direction set by export.
            this.configurationStrategy.ExchangeConfigurationForAdditionalAttributes(sensorLexicon, container, export);
        }

        public override IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources)
        {
            // Which terminals are offered depends entirely on the strategy.
            return this.configurationStrategy.GetSupportedTerminals(deviceCapabilities, sources);
        }

        protected sealed override void UpdateAttributesFromDriverConfiguration(ITriggerParameters baseTriggerParameters)
        {
            // Parameters not of this TriggerParameters type give null, and the next line then
            // throws NullReferenceException.
            var triggerParameters = baseTriggerParameters as TriggerParameters;
            TriggerEdgeAttribute.CurrentValue = triggerParameters.Edge;
            // Runs after the edge is set and receives the already cast object.
            this.configurationStrategy.UpdateAdditionalAttributesFromDriverConfiguration(triggerParameters);
        }

        protected override ITriggerParameters CreateTriggerParameters(ITriggerParameters baseTriggerParameters)
        {
            // The strategy builds the parameter object, so its concrete type depends on the
            // strategy.
            return this.configurationStrategy.CreateTriggerParameters(this, baseTriggerParameters);
        }

        protected override void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters)
        {
            this.configurationStrategy.ConfigureTriggerWithParameters(driverOperations, triggerParameters);
        }

        protected override void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters)
        {
            this.configurationStrategy.QueryTriggerParameters(driverOperations, out triggerParameters);
        }
    }
}
