/*
 * Configures a start trigger that fires at a set time rather than on a signal source. The time is
 * held in a timestamp attribute that is synchronized, shown as a single view row, and saved and
 * loaded under the lexicon's trigger timestamp entry. Configure turns the attribute into
 * TriggerParameters for the driver's start trigger operations. Query reads those parameters back
 * and writes their time into the attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Time;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Time.Start.Internal
{
    internal class TriggerConfiguration : AnalogInput.Triggers.Internal.BaseTriggerConfiguration
    {
        public TriggerConfiguration(string currentTriggerSource)
            : base(currentTriggerSource)
        {
            // The default trigger time is one day after PrecisionDateTime.Today, and any change to
            // it invalidates the configuration.
            TriggerTimeAttribute = AttributeFactory.CreateTimestampAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.InvalidateConfiguration,
                new HelpSource(this, "TriggerTime"),
                PrecisionDateTime.Today.AddDays(1d),
                TimestampFormat.DateTime);
        }

        public override IAutoManageTimingConstraints AutoManageTimingConstraints => Triggers.Internal.AutoManageTimingConstraints.CreateStartTriggerTimingConstraints();

        public override TriggerType TriggerType => TriggerType.Time;

        public ITimestampAttribute TriggerTimeAttribute { get; private set; }

        /// <summary>
        /// This trigger has no source: the parameters it sends to the driver carry an empty source
        /// string.
        /// </summary>
        public override bool HasSource => false;

        public override IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            yield return TriggerTimeAttribute;
        }

        public override IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            yield return TriggerTimeAttribute.CreateTimestampViewModelAttribute(instrument, parent, Strings.Time);
        }

        public override void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The cast throws InvalidCastException if the lexicon passed in is not a
            // ConfigurationLexicon.
            var configurationLexicon = (ConfigurationLexicon)lexicon;
            configurationLexicon.ExchangeConfiguration(container, configurationLexicon.TriggerTimestamp, TriggerTimeAttribute, export);
        }

        public override IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources)
        {
            // One device check covers the whole set, so either every given source is returned
            // unchanged or none is.
            return deviceCapabilities.SupportsTimeTriggers(sources) ? sources : Enumerable.Empty<string>();
        }

        protected override void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters)
        {
            driverOperations.StartTriggerOperations.ConfigureTrigger(TriggerType, triggerParameters);
        }

        protected override ITriggerParameters CreateTriggerParameters(ITriggerParameters baseTriggerParameters)
        {
            // Ignores the passed-in parameters and builds new ones from the attribute's current
            // value converted to DateTime.
            return new TriggerParameters(TriggerTimeAttribute.CurrentValue.ToDateTime());
        }

        protected override void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters)
        {
            driverOperations.StartTriggerOperations.QueryTrigger(TriggerType, out triggerParameters);
        }

        protected override void UpdateAttributesFromDriverConfiguration(ITriggerParameters triggerParameters)
        {
            // Assumes the driver returned time trigger parameters; any other type makes the cast
            // throw InvalidCastException.
            TriggerTimeAttribute.CurrentValue = PrecisionDateTime.FromDateTime(((TriggerParameters)triggerParameters).Time);
        }
    }
}
