/*
 * Represents an analog window start trigger entirely on its own, with no strategy: a window
 * condition plus top and bottom limits in volts. The three attributes are collected, turned into
 * view models and exchanged with the configuration lexicon in the same order: condition, top,
 * bottom. Creating parameters copies their current values into a window TriggerParameters.
 * Configuring and querying go to the driver's StartTriggerOperations with this class's
 * TriggerType, and values queried back are written into the same three attributes.
 */
#pragma warning disable 419 //Filtering out the cref warning for undefined B# references
using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Analog.Window.Start.Internal
{
    internal sealed class TriggerConfiguration : BaseTriggerConfiguration
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Creation has to be kept in sync")]
        public TriggerConfiguration(IDeviceCapabilities deviceCapabilities, string currentTriggerSource)
            : base(currentTriggerSource)
        {
            // Condition starts at Leaving, and the dictionary pairs each condition with its
            // display text.
            TriggerConditionAttribute = AttributeFactory.CreateEnumAttribute<TriggerWindowCondition>(
                AttributeAccessBehavior.MonitorModeReadOnly,
                true,
                new HelpSource(this, "TriggerEdge"),

                new Dictionary<TriggerWindowCondition, string>()
                {
                    { TriggerWindowCondition.Entering, Strings.WindowEntering },
                    { TriggerWindowCondition.Leaving, Strings.WindowLeaving },
                },

                TriggerWindowCondition.Leaving);

            // Top is in volts, with bounds spanning every double, and starts at 0.
            TriggerTopAttribute = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                true,
                new HelpSource(this, "TriggerTop"),
                UnitsFactory.CreateMetricUnits(Units.Volts),
                double.NegativeInfinity,
                double.PositiveInfinity,
                default(double));

            // Bottom is bounded like top but independently of it, so the attributes alone allow
            // bottom above top. At defaults both are 0, a window of zero width.
            TriggerBottomAttribute = AttributeFactory.CreateDoubleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                true,
                new HelpSource(this, "TriggerBottom"),
                UnitsFactory.CreateMetricUnits(Units.Volts),
                double.NegativeInfinity,
                double.PositiveInfinity,
                default(double));
        }

        public override TriggerType TriggerType
        {
            get { return TriggerType.AnalogWindow; }
        }

        public override IAutoManageTimingConstraints AutoManageTimingConstraints
        {
            // Creates a new start-trigger constraints object on every read, independent of the
            // attributes.
            get { return global::NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal.AutoManageTimingConstraints.CreateStartTriggerTimingConstraints(); }
        }

        public override bool HasSource
        {
            get { return true; }
        }

        public IEnumAttribute<TriggerWindowCondition> TriggerConditionAttribute
        {
            get;
            private set;
        }

        public IDoubleAttribute TriggerTopAttribute
        {
            get;
            private set;
        }

        public IDoubleAttribute TriggerBottomAttribute
        {
            get;
            private set;
        }

        public override IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // Builds a fresh list on each call, in the order condition, top, bottom.
            return new List<IAttribute>() { TriggerConditionAttribute, TriggerTopAttribute, TriggerBottomAttribute };
        }

        /// <summary>
        /// Top and bottom get numeric boxes in SmartIncrementAndCommitOnPropertyChanged mode, and
        /// the condition is labelled with Strings.TriggerEdge.
        /// </summary>
        public override IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            // The enum viewmodel attribute should be the replica type extension method
            return new List<IViewModelAttribute>()
            {
                TriggerConditionAttribute.CreateEnumViewModelAttribute(instrument, parent, Strings.TriggerEdge),
                TriggerTopAttribute.CreateDoubleViewModelAttribute(instrument, parent, Strings.TriggerTop, NumericTextBoxInteractionModes.SmartIncrementAndCommitOnPropertyChanged),
                TriggerBottomAttribute.CreateDoubleViewModelAttribute(instrument, parent, Strings.TriggerBottom, NumericTextBoxInteractionModes.SmartIncrementAndCommitOnPropertyChanged)
            };
        }

        public override void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Throws InvalidCastException if the lexicon is another IConfigurationLexicon
            // implementation.
            var sensorLexicon = (ConfigurationLexicon)lexicon;
            sensorLexicon.ExchangeConfiguration(container, sensorLexicon.TriggerCondition, TriggerConditionAttribute, export);
            sensorLexicon.ExchangeConfiguration(container, sensorLexicon.TriggerTop, TriggerTopAttribute, export);
            sensorLexicon.ExchangeConfiguration(container, sensorLexicon.TriggerBottom, TriggerBottomAttribute, export);
        }

        public override IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources)
        {
            // This filter method name is unfortunate -- the analog sources includes HAL created virtual sources, which are also valid start triggers.
            return deviceCapabilities.GetSupportedAnalogTerminals(sources);
        }

        protected override void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters)
        {
            // TriggerType resolves to AnalogWindow here, so the driver receives that type along
            // with the window parameters.
            driverOperations.StartTriggerOperations.ConfigureTrigger(TriggerType, triggerParameters);
        }

        protected override void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters)
        {
            // Queried with the same AnalogWindow type used when configuring.
            driverOperations.StartTriggerOperations.QueryTrigger(TriggerType, out triggerParameters);
        }

        protected override ITriggerParameters CreateTriggerParameters(ITriggerParameters baseTriggerParameters)
        {
            // At defaults this is the base source with Leaving, 0.0 and 0.0; the source comes from
            // the base parameters, not from an attribute here.
            return new TriggerParameters(baseTriggerParameters.Source, TriggerConditionAttribute.CurrentValue, TriggerTopAttribute.CurrentValue, TriggerBottomAttribute.CurrentValue);
        }

        protected override void UpdateAttributesFromDriverConfiguration(ITriggerParameters baseTriggerParameters)
        {
            // Any parameters other than the window type give null, and the next line then throws
            // NullReferenceException.
            var triggerParameters = baseTriggerParameters as TriggerParameters;
            TriggerConditionAttribute.CurrentValue = triggerParameters.Condition;
            TriggerTopAttribute.CurrentValue = triggerParameters.Top;
            TriggerBottomAttribute.CurrentValue = triggerParameters.Bottom;
        }
    }
}
