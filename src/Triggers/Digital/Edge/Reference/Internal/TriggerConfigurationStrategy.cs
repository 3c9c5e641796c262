/*
 * Supplies the parts of a digital edge trigger that belong to the reference trigger: one
 * pretrigger-samples attribute, its view model and configuration exchange, and driver calls sent
 * through the reference trigger operations. The pretrigger attribute is the state the methods
 * share. UpdateAdditionalAttributesFromDriverConfiguration fills it from driver-queried
 * parameters. CreateTriggerParameters copies it into new reference TriggerParameters, and
 * GetTimingConstraints turns it into reference timing constraints.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Digital.Edge.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Edge.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Digital.Edge.Reference.Internal
{
  internal sealed class TriggerConfigurationStrategy : ITriggerConfigurationStrategy
  {
    public TriggerConfigurationStrategy(IDeviceCapabilities deviceCapabilities, string currentTriggerSource)
    {
      // Created once per strategy instance, so each method below reads and writes this same
      // attribute. It is read-only in monitor mode, and its help is looked up under the
      // TriggerEdge key.
      PretriggerSamples = AttributeFactory.CreateIntegerAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.AllowNonrestartingSynchronousUpdates, new HelpSource(this, "TriggerEdge"), UnitsFactory.CreateIntegerUnits(), 2, int.MaxValue, 1000);
    }

    private IIntegerAttribute PretriggerSamples { get; set; }

    #region ITriggerConfigurationStrategy implementation
    public IEnumerable<IAttribute> CollectAdditionalSynchronizedAttributes()
    {
      // Yielded so that callers that collect synchronized attributes also keep the pretrigger
      // count in sync.
      yield return PretriggerSamples;
    }

    public IEnumerable<IViewModelAttribute> CreateAdditionalViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
    {
      yield return PretriggerSamples.CreateIntegerViewModelAttribute(instrument, parent, Resources.Strings.TriggerPretriggerSamples);
    }

    public void ExchangeConfigurationForAdditionalAttributes(ConfigurationLexicon sensorLexicon, JContainer container, bool export)
    {
      // Uses the lexicon's PretriggerSamples key, so the exported value is read back under that
      // same key on import.
      sensorLexicon.ExchangeConfiguration(container, sensorLexicon.PretriggerSamples, PretriggerSamples, export);
    }

    public void UpdateAdditionalAttributesFromDriverConfiguration(ITriggerParameters triggerParameters)
    {
      // The cast requires the reference TriggerParameters type from the enclosing namespace.
      // Parameters of any other type make it throw InvalidCastException.
      PretriggerSamples.CurrentValue = ((TriggerParameters)triggerParameters).PretriggerSamples;
    }

    public ITriggerParameters CreateTriggerParameters(ITriggerConfiguration triggerConfiguration, ITriggerParameters baseTriggerParameters)
    {
      var config = (Digital.Edge.Internal.TriggerConfiguration)triggerConfiguration;
      // Each part comes from a different owner: the source from the base parameters, the edge from
      // the configuration's edge attribute, and the pretrigger count from this strategy.
      return new TriggerParameters(baseTriggerParameters.Source, config.TriggerEdgeAttribute.CurrentValue, PretriggerSamples.CurrentValue);
    }

    public void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters)
    {
      // Sends the DigitalEdge type to the reference trigger operations rather than the start
      // trigger operations.
      driverOperations.ReferenceTriggerOperations.ConfigureTrigger(global::NationalInstruments.InstrumentFramework.AnalogInput.Advanced.TriggerType.DigitalEdge, triggerParameters);
    }

    public void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters)
    {
      driverOperations.ReferenceTriggerOperations.QueryTrigger(global::NationalInstruments.InstrumentFramework.AnalogInput.Advanced.TriggerType.DigitalEdge, out triggerParameters);
    }

    public IAutoManageTimingConstraints GetTimingConstraints(ITriggerConfiguration configuration)
    {
      // The configuration argument is not read here; the constraints depend only on the current
      // pretrigger count.
      return AutoManageTimingConstraints.CreateReferenceTriggerTimingConstraints(PretriggerSamples.CurrentValue);
    }

    public IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources)
    {
      // Narrows the given sources to those the device supports as digital reference terminals.
      return deviceCapabilities.GetSupportedDigitalReferenceTerminals(sources);
    }
    #endregion
  }
}
