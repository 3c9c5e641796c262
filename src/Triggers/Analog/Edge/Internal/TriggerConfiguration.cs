/*
 * Represents an analog edge trigger as a slope attribute and a level attribute, and hands every
 * step that differs between start and reference triggering to an injected strategy. Collecting
 * synchronized attributes, creating view models and exchanging configuration all handle slope and
 * level first, then append or run the strategy's part. Building parameters, configuring and
 * querying the driver and computing timing constraints are forwarded to the strategy. Reading
 * driver state back sets slope and level here before the strategy updates its own attributes.
 */
#pragma warning disable 419 //Filtering out the cref warning for undefined B# references
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Edge.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Analog.Edge.Internal
{
    internal sealed class TriggerConfiguration : NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal.BaseTriggerConfiguration
    {
        /// <summary>
        /// Set once by the constructor without a null check, so a null strategy surfaces as a
        /// NullReferenceException at the first forwarded call.
        /// </summary>
        private readonly ITriggerConfigurationStrategy configurationStrategy;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",Justification = "Creation tradeoff for perf")]
        public TriggerConfiguration(IDeviceCapabilities deviceCapabilities, string currentTriggerSource, ITriggerConfigurationStrategy configurationStrategy)
            : base(currentTriggerSource)
        {
            this.configurationStrategy = configurationStrategy;

            // Slope starts at Rising, and the dictionary pairs each edge with the text shown for
            // it.
            TriggerSlopeAttribute = AttributeFactory.CreateEnumAttribute<TriggerEdge>(
                AttributeAccessBehavior.MonitorModeReadOnly,
                true,
                new HelpSource(this, "TriggerSlope"),

                new Dictionary<TriggerEdge, string>()
                {
                    { TriggerEdge.Rising, Strings.SlopeRising },
                    { TriggerEdge.Falling, Strings.SlopeFalling },
                },

                TriggerEdge.Rising);

            // Level is in volts and its bounds span every double, so this attribute sets no range
            // of its own; it starts at 0.
            TriggerLevelAttribute = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                true,
                new HelpSource(this, "TriggerLevel"),
                UnitsFactory.CreateMetricUnits(Units.Volts),
                double.NegativeInfinity,
                double.PositiveInfinity,
                default(double));
        }

        public override TriggerType TriggerType
        {
            get { return TriggerType.AnalogEdge; }
        }

        public override IAutoManageTimingConstraints AutoManageTimingConstraints
        {
            // Asked of the strategy on every read, so the result follows its current attribute
            // values, such as the reference strategy's pretrigger count.
            get { return this.configurationStrategy.GetTimingConstraints(this); }
        }

        public override bool HasSource
        {
            get { return true; }
        }

        public IEnumAttribute<TriggerEdge> TriggerSlopeAttribute
        {
            get;
            private set;
        }

        public IDoubleAttribute TriggerLevelAttribute
        {
            get;
            private set;
        }

        public sealed override IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // Order is slope, level, then the strategy's extras; with the reference strategy this
            // gives slope, level, pretrigger samples.
            var triggerAttributes = new List<IAttribute>() { TriggerSlopeAttribute, TriggerLevelAttribute };
            triggerAttributes.AddRange(this.configurationStrategy.CollectAdditionalSynchronizedAttributes());

            return triggerAttributes;
        }

        public sealed override IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            // The enum viewmodel attribute should be the replica type extension method
            var viewModelAttributes = new List<IViewModelAttribute>()
            {
                TriggerSlopeAttribute.CreateEnumViewModelAttribute(instrument, parent, Strings.TriggerSlope),
                TriggerLevelAttribute.CreateDoubleViewModelAttribute(instrument, parent, Strings.TriggerLevel),
            };

            viewModelAttributes.AddRange(this.configurationStrategy.CreateAdditionalViewModelAttributes(instrument, parent));
            return viewModelAttributes;
        }

        public sealed override void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Throws InvalidCastException if the lexicon is another IConfigurationLexicon
            // implementation.
            var sensorLexicon = (ConfigurationLexicon)lexicon;
            sensorLexicon.ExchangeConfiguration(container, sensorLexicon.TriggerSlope, TriggerSlopeAttribute, export);
            sensorLexicon.ExchangeConfiguration(container, sensorLexicon.TriggerLevel, TriggerLevelAttribute, export);

            // The strategy's attributes are exchanged after slope and level, in the same direction
            // set by export.
            this.configurationStrategy.ExchangeConfigurationForAdditionalAttributes(sensorLexicon, container, export);
        }

        public override IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources)
        {
            // Filters here directly instead of asking the strategy; the start and reference
            // strategies return the same analog terminal filter.
            return deviceCapabilities.GetSupportedAnalogTerminals(sources);
        }

        protected sealed override void UpdateAttributesFromDriverConfiguration(ITriggerParameters baseTriggerParameters)
        {
            // Reference parameters derive from this type, so the cast covers both strategies. Any
            // other type gives null, and the next line then throws NullReferenceException.
            var triggerParameters = baseTriggerParameters as TriggerParameters;
            TriggerSlopeAttribute.CurrentValue = triggerParameters.Edge;
            TriggerLevelAttribute.CurrentValue = triggerParameters.Level;

            // The same object goes to the strategy, and the reference strategy casts it to its
            // subclass to read the pretrigger count.
            this.configurationStrategy.UpdateAdditionalAttributesFromDriverConfiguration(triggerParameters);
        }

        protected override ITriggerParameters CreateTriggerParameters(ITriggerParameters baseTriggerParameters)
        {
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
