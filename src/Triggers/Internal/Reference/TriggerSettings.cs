/*
 * Defines the reference trigger mode for BaseTriggerSettings. It supplies the mode's UI string and
 * configuration subsection key, and maps each supported trigger type to its configuration. The
 * trigger type is queried through the reference trigger operations. Three types are supported:
 * None, handled by the software reference configuration, DigitalEdge and AnalogEdge.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Analog.Edge.Reference.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Digital.Edge.Reference.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Software.Reference.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal.Reference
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
      get { return Resources.Strings.ReferenceTrigger; }
    }

    public override string GetSettingsSubSectionKey(ConfigurationLexicon sensorLexicon)
    {
      // CompositeTriggerSettings exchanges this mode's settings under this key.
      return sensorLexicon.ReferenceTriggerSettingsSubSection;
    }
    #endregion

    #region BaseTriggerSettings overrides
    protected override IDictionary<Advanced.TriggerType, ITriggerConfiguration> CreateSupportedTriggerConfigurationDictionary(IDeviceCapabilities deviceCapabilities, string currentTriggerSource)
    {
      // Reference-specific strategies. The digital one adds the pretrigger-samples attribute to
      // the shared edge configuration.
      var analogTriggerConfigurationStrategy = new Analog.Edge.Reference.Internal.TriggerConfigurationStrategy(deviceCapabilities, currentTriggerSource);
      var digitalTriggerConfigurationStrategy = new Digital.Edge.Reference.Internal.TriggerConfigurationStrategy(deviceCapabilities, currentTriggerSource);

      // None maps to a software configuration rather than to no entry, so a None trigger type
      // still has a configuration to look up.
      return new Dictionary<Advanced.TriggerType, ITriggerConfiguration>
      {
        {Advanced.TriggerType.None, new Software.Reference.Internal.TriggerConfiguration(deviceCapabilities, currentTriggerSource)},
        {Advanced.TriggerType.DigitalEdge, new Digital.Edge.Internal.TriggerConfiguration(deviceCapabilities, currentTriggerSource, digitalTriggerConfigurationStrategy)},
        {Advanced.TriggerType.AnalogEdge, new Analog.Edge.Internal.TriggerConfiguration(deviceCapabilities, currentTriggerSource, analogTriggerConfigurationStrategy)},
      };
    }

    protected override IEnumerable<IAttribute> CollectTriggerModeSpecificAttributes()
    {
      // No attributes beyond the per-type configurations.
      return Enumerable.Empty<IAttribute>();
    }

    protected override void QueryTriggerType(IDriverOperations driverOperations, out Advanced.TriggerType triggerType)
    {
      // Reads the type from the reference operations, which keeps it apart from the start
      // trigger's type.
      driverOperations.ReferenceTriggerOperations.QueryTriggerType(out triggerType);
    }
    #endregion
  }
}
