/*
 * Provides the digital edge start trigger behaviour. It adds no attributes of its own, so the
 * collection, view model, exchange and update methods return empty sequences or do nothing. The
 * parameters it builds carry only a source and an edge. Configuring and querying go through the
 * start trigger operations with the DigitalEdge type.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Digital.Edge.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Edge.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Digital.Edge.Start.Internal
{
  internal sealed class TriggerConfigurationStrategy : ITriggerConfigurationStrategy
  {
    public TriggerConfigurationStrategy(IDeviceCapabilities deviceCapabilities, string currentTriggerSource)
    {}

    #region ITriggerConfigurationStrategy implementation
    public IEnumerable<IAttribute> CollectAdditionalSynchronizedAttributes()
    {
      // Empty because a start trigger has no settings beyond those the shared digital edge
      // configuration already holds.
      return Enumerable.Empty<IAttribute>();
    }

    public IEnumerable<IViewModelAttribute> CreateAdditionalViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
    {
      return Enumerable.Empty<IViewModelAttribute>();
    }

    /// <summary>
    /// Nothing is written or read, since the start trigger adds no attributes to exchange.
    /// </summary>
    public void ExchangeConfigurationForAdditionalAttributes(ConfigurationLexicon sensorLexicon, JContainer container, bool export)
    {
    }

    /// <summary>
    /// Nothing to copy back, so any parameter type is accepted here without a cast.
    /// </summary>
    public void UpdateAdditionalAttributesFromDriverConfiguration(ITriggerParameters triggerParameters)
    {
    }

    public ITriggerParameters CreateTriggerParameters(ITriggerConfiguration triggerConfiguration, ITriggerParameters baseTriggerParameters)
    {
      var config = (Digital.Edge.Internal.TriggerConfiguration)triggerConfiguration;
      // Requires a digital edge TriggerConfiguration, or the cast throws. The two-argument
      // constructor resolves to the start TriggerParameters, which adds nothing beyond source and
      // edge.
      return new TriggerParameters(baseTriggerParameters.Source, config.TriggerEdgeAttribute.CurrentValue);
    }

    public void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters)
    {
      // Same call as the reference strategy, but sent through StartTriggerOperations.
      driverOperations.StartTriggerOperations.ConfigureTrigger(global::NationalInstruments.InstrumentFramework.AnalogInput.Advanced.TriggerType.DigitalEdge, triggerParameters);
    }

    public void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters)
    {
      driverOperations.StartTriggerOperations.QueryTrigger(global::NationalInstruments.InstrumentFramework.AnalogInput.Advanced.TriggerType.DigitalEdge, out triggerParameters);
    }

    public IAutoManageTimingConstraints GetTimingConstraints(ITriggerConfiguration configuration)
    {
      // The start constraints take no input, so they do not change with the configuration.
      return AutoManageTimingConstraints.CreateStartTriggerTimingConstraints();
    }

    public IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources)
    {
      // Narrows the given sources to those the device supports as digital start terminals.
      return deviceCapabilities.GetSupportedDigitalStartTerminals(sources);
    }
    #endregion
  }
}
