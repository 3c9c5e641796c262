/*
 * Defines the start trigger mode for BaseTriggerSettings. It supplies the mode's UI string and
 * configuration subsection key, maps each supported trigger type to its configuration and queries
 * the type through the start trigger operations. It supports five types: None, via the software
 * start configuration, DigitalEdge, AnalogEdge, AnalogWindow and Time. The last two are supported
 * only here and not in the reference mode.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Analog.Edge.Start.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Analog.Window.Start.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Digital.Edge.Start.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Software.Start.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Time.Start.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal.Start
{
  internal sealed class TriggerSettings : BaseTriggerSettings
  {
    public TriggerSettings(IDeviceCapabilities deviceCapabilities)
      : base(deviceCapabilities)
    {
    }
    #region BaseTriggerSettings implementation
    public override string ModeUIString
    {
      get { return Resources.Strings.StartTrigger; }
    }

    public override string GetSettingsSubSectionKey(ConfigurationLexicon sensorLexicon)
    {
      // CompositeTriggerSettings exchanges this mode's settings under this key.
      return sensorLexicon.StartTriggerSettingsSubSection;
    }
    #endregion

    #region BaseTriggerSettings overrides
    protected override IDictionary<Advanced.TriggerType, ITriggerConfiguration> CreateSupportedTriggerConfigurationDictionary(IDeviceCapabilities deviceCapabilities, string currentTriggerSource)
    {
      // Start-specific strategies. The digital one adds no attributes and sends driver calls to
      // the start trigger operations.
      var analogTriggerConfigurationStrategy = new Analog.Edge.Start.Internal.TriggerConfigurationStrategy(deviceCapabilities, currentTriggerSource);
      var digitalTriggerConfigurationStrategy = new Digital.Edge.Start.Internal.TriggerConfigurationStrategy(deviceCapabilities, currentTriggerSource);

      // The edge entries share their configuration classes with the reference mode and differ only
      // in strategy. The window and time entries use start-only configurations, and the time
      // configuration receives only the current source.
      return new Dictionary<Advanced.TriggerType, ITriggerConfiguration>
      {
        {Advanced.TriggerType.None, new Software.Start.Internal.TriggerConfiguration(deviceCapabilities, currentTriggerSource)},
        {Advanced.TriggerType.DigitalEdge, new Digital.Edge.Internal.TriggerConfiguration(deviceCapabilities, currentTriggerSource, digitalTriggerConfigurationStrategy)},
        {Advanced.TriggerType.AnalogEdge, new Analog.Edge.Internal.TriggerConfiguration(deviceCapabilities, currentTriggerSource, analogTriggerConfigurationStrategy)},
        {Advanced.TriggerType.AnalogWindow, new Analog.Window.Start.Internal.TriggerConfiguration(deviceCapabilities, currentTriggerSource)},
        {Advanced.TriggerType.Time, new Time.Start.Internal.TriggerConfiguration(currentTriggerSource)},
      };
    }

    protected override IEnumerable<IAttribute> CollectTriggerModeSpecificAttributes()
    {
      // No attributes beyond the per-type configurations.
      return Enumerable.Empty<IAttribute>();
    }

    protected override void QueryTriggerType(IDriverOperations driverOperations, out Advanced.TriggerType triggerType)
    {
      // Reads the type from the start operations, so it does not reflect the reference trigger's
      // type.
      driverOperations.StartTriggerOperations.QueryTriggerType(out triggerType);
    }
    #endregion
  }
}
