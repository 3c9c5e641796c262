/*
 * Shared base for software triggers. They report a source but expose no synchronized attributes,
 * view-model rows, saved configuration or supported terminals. Their parameters are built from the
 * remembered source alone, and subclasses choose only the timing constraints and whether the start
 * or reference trigger operations receive the call.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Software.Internal
{
    internal abstract class TriggerConfiguration: AnalogInput.Triggers.Internal.BaseTriggerConfiguration
    {
        /// <summary>
        /// The device capabilities argument is accepted but not kept.
        /// </summary>
        public TriggerConfiguration(IDeviceCapabilities deviceCapabilities, string currentTriggerSource)
            : base(currentTriggerSource)
        { }

        public override TriggerType TriggerType => TriggerType.Software;

        public override bool HasSource => true;

        public override IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            return Enumerable.Empty<IAttribute>();
        }

        public override IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            return Enumerable.Empty<IViewModelAttribute>();
        }

        public override void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        { }

        public override IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources)
        {
            return Enumerable.Empty<string>();
        }

        protected override void UpdateAttributesFromDriverConfiguration(ITriggerParameters triggerParameters)
        { }

        /// <summary>
        /// The passed-in parameters are ignored, so the source sent to the driver is always
        /// PreviousSource. It changes only when a Configure or Query sees a non-null source.
        /// </summary>
        protected override ITriggerParameters CreateTriggerParameters(ITriggerParameters baseTriggerParameters)
        {
            return new BaseTriggerParameters(PreviousSource);
        }
    }
}
