/*
 * Stands for the "no trigger" mode. Every member is empty, does nothing or returns a constant. Its
 * trigger type attribute allows only None. In CompositeTriggerSettings, that None type makes
 * Configure set the selector to None, and UpdateTriggerSettings then calls the empty Enable. It
 * reports supported terminals and sources in every case, so None always stays available as a
 * fallback.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Advanced;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal
{
  #region Class NoopTriggerSettings
  internal class NoopTriggerSettings : Triggers.ITriggerSettings, IConfigurationExchange, IDeviceDiscoveryObserver
  {
    #region ITriggerSettings implementation
    /// <inheritdoc />
    public string ModeUIString
    {
      get { return Resources.Strings.TriggerNone; }
    }

    /// <inheritdoc />
    public IEnumerable<IAutoManageTimingConstraints> TimingConstraints
    {
      get
      {
        // Yields a new noop constraint each time the sequence is enumerated.
        yield return AutoManageTimingConstraints.CreateNoopTriggerTimingConstraints();
      }
    }

    /// <inheritdoc />
    public IEnumAttribute<TriggerType> TriggerType
    {
      get { return triggerType; }
    }
    /// <summary>
    /// The value map has a single entry, so None is the only value this attribute can hold.
    /// </summary>
    private readonly IEnumAttribute<TriggerType> triggerType = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.AllowNonrestartingSynchronousUpdates, new HelpSource(string.Empty), new Dictionary<TriggerType, string> {{Advanced.TriggerType.None, string.Empty}}, Advanced.TriggerType.None);
    #endregion

    #region Additional public members
    /// <inheritdoc />
    public IEnumerable<IAttribute> CollectSynchronizedAttributes()
    {
      return Enumerable.Empty<IAttribute>();
    }

    /// <inheritdoc />
    public void Configure(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels)
    {
    }

    /// <inheritdoc />
    public IEnumerable<IViewModelAttribute> CreateConfigurationPaneViewModelAttributesForDocument(IInstrument instrument, IGroupViewModelAttribute parent)
    {
      return Enumerable.Empty<IViewModelAttribute>();
    }

    /// <inheritdoc />
    public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
    {
    }

    /// <inheritdoc />
    public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
    {
      return Enumerable.Empty<IAttribute>();
    }

    /// <inheritdoc />
    public string GetSettingsSubSectionKey(ConfigurationLexicon sensorLexicon)
    {
      // A null key makes CompositeTriggerSettings skip this mode when exchanging configuration.
      return null;
    }

    #region Device discovery
    public void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation addedDeviceInformation)
    {
    }

    public void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation)
    {
    }

    public void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation, string oldName, string newName)
    {
    }

    public void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation)
    {
    }

    IDeviceDiscoveryNotificationFilter IDeviceDiscoveryObserver.NotificationFilter
    {
      get { return DeviceDiscoveryNotificationFilter.AlwaysNotifyAlwaysClearAndUpdateThenResume; }
    }
    #endregion

    /// <inheritdoc />
    public void Query(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels)
    {
    }
    #endregion

    #region ITriggerSettings implementation
    /// <inheritdoc />
    public void Enable()
    {}

    /// <inheritdoc />
    public bool HasSupportedTerminals()
    {
      // Always true, so UpdateAvailableTriggerSettings never disables None and the fallback to
      // None never hits a disabled entry.
      return true;
    }

    /// <inheritdoc />
    public bool HasSupportedSourcesForTriggerType(global::NationalInstruments.InstrumentFramework.AnalogInput.Advanced.TriggerType triggerType)
    {
      // Returns true for any trigger type passed in.
      return true;
    }
    #endregion
  }
  #endregion
}
