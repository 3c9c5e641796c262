/*
 * Combines one settings object per TriggerMode behind a single ITriggerSettings and uses an enum
 * attribute to choose the active mode. Most members pass through to the active settings.
 * Configure, Query, device discovery and synchronization run over every mode. After Configure or
 * Query, the available modes are rebuilt from each one's terminal support, and an unsupported mode
 * falls back to None. Then UpdateTriggerSettings resets every inactive mode's trigger type to None
 * and enables the active one if it has no type. On its first run only, it picks the mode from
 * whichever settings already hold a trigger type.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Advanced;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal
{
  #region Class CompositeTriggerSettings
  /// <summary>
  /// A collection of TriggerSettings (one per TriggerMode) to simplify UI logic
  /// </summary>
  internal sealed class CompositeTriggerSettings : Triggers.ITriggerSettings, IConfigurationExchange, IDeviceDiscoveryObserver
  {
    #region Constructor
    /// <summary>
    /// Creates an instance of <see cref="CompositeTriggerSettings"/>
    /// </summary>
    public CompositeTriggerSettings(IDictionary<TriggerMode, Triggers.ITriggerSettings> triggerSettingsForTriggerMode)
    {
      // The caller's dictionary is stored as given, so all lookups below use it directly.
      this.triggerSettingsForTriggerMode = triggerSettingsForTriggerMode;

      var triggerModeUiStrings = new Dictionary<TriggerMode, string>();
      foreach (var setting in this.triggerSettingsForTriggerMode)
      {
        triggerModeUiStrings.Add(setting.Key, setting.Value.ModeUIString);
      }

      // The selector starts at TriggerMode.None, so the dictionary must have a None entry.
      // Otherwise ActiveTriggerSettings and UpdateAvailableTriggerSettings throw on their first
      // lookup.
      activeTriggerMode = AttributeFactory.CreateEnumCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.AllowNonrestartingSynchronousUpdates, new HelpSource(this, "TriggerMode"), triggerModeUiStrings, TriggerMode.None);

      // Reverse map used to name the mode of each settings object. ToDictionary throws if the same
      // settings object is registered under two modes.
      triggerModeForTriggerSettings = this.triggerSettingsForTriggerMode.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);
    }
    #endregion

    #region ITriggerSettings implementation
    /// <inheritdoc />
    public IEnumerable<IAutoManageTimingConstraints> TimingConstraints
    {
      get
      {
        // Reading this property has side effects. It can set the first active mode, reset inactive
        // trigger types to None and enable the active settings before their constraints are
        // returned.
        UpdateTriggerSettings();
        return ActiveTriggerSettings.TimingConstraints;
      }
    }

    /// <inheritdoc />
    public IEnumAttribute<TriggerType> TriggerType
    {
      get { return ActiveTriggerSettings.TriggerType; }
    }

    /// <inheritdoc />
    public string ModeUIString
    {
      get { return ActiveTriggerSettings.ModeUIString; }
    }

    /// <inheritdoc />
    public string GetSettingsSubSectionKey(ConfigurationLexicon sensorLexicon)
    {
      return ActiveTriggerSettings.GetSettingsSubSectionKey(sensorLexicon);
    }

    /// <inheritdoc />
    public void Enable()
    {
      ActiveTriggerSettings.Enable();
    }
    #endregion

    #region Additional public members
    /// <summary>
    /// Indicates whether this trigger has any supported terminals.
    /// </summary>
    /// <returns>True if there is at least one supported terminal; otherwise false.</returns>
    public bool HasSupportedTerminals()
    {
      // True when any mode qualifies, so a mode that always reports terminals makes this true
      // regardless of the others.
      return AllTriggerSettings.Any(settings => settings.HasSupportedTerminals());
    }

    /// <inheritdoc />
    public IEnumerable<IAttribute> CollectSynchronizedAttributes()
    {
      // Collects every mode's attributes, not just the active one's, and puts the mode selector
      // last.
      return AllTriggerSettings.SelectMany(settings => settings.CollectSynchronizedAttributes()).Append(activeTriggerMode);
    }

    /// <inheritdoc />
    public void Configure(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels)
    {
      foreach (var settings in AllTriggerSettings)
      {
        // Each mode is configured before availability is rebuilt, because availability reads each
        // mode's terminal support.
        settings.Configure(driverOperations, enabledChannels);
      }

      // May coerce the mode to None, so it must run before UpdateTriggerSettings picks the active
      // settings.
      UpdateAvailableTriggerSettings(driverOperations);
      UpdateTriggerSettings();

      // For example, if Reference is active but its trigger type ended as None, the selector is
      // set to None as well.
      if (ActiveTriggerSettings.TriggerType.CurrentValue == Advanced.TriggerType.None)
      {
        activeTriggerMode.CurrentValue = TriggerMode.None;
      }
    }

    /// <inheritdoc />
    public IEnumerable<IViewModelAttribute> CreateConfigurationPaneViewModelAttributesForDocument(IInstrument instrument, IGroupViewModelAttribute parent)
    {
      var triggeringGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Resources.Strings.Triggering, false, false, null, new HelpSource("AnalogInput.Triggers.TriggerGroup"));
      var children = new List<IViewModelAttribute>();
      // Only the active mode's children are shown, so a mode change alters the layout. This is why
      // the selector is listed in GetAttributesCausingLayoutChange.
      children.Add(activeTriggerMode.CreateEnumViewModelAttribute(instrument, triggeringGroup, Resources.Strings.TriggerMode, EnumControlType.LockableComboBox));
      children.AddRange(ActiveTriggerSettings.CreateConfigurationPaneViewModelAttributesForDocument(instrument, triggeringGroup));

      triggeringGroup.Children = children;

      yield return triggeringGroup;
    }

    /// <inheritdoc />
    public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
    {
      // The cast requires a ConfigurationLexicon. The selector is exchanged first, then each
      // mode's settings under their own subsection key.
      var sensorLexicon = (ConfigurationLexicon)lexicon;
      lexicon.ExchangeConfiguration(container, sensorLexicon.TriggerMode, activeTriggerMode, export);

      foreach (var settings in AllTriggerSettings)
      {
        // Modes whose key is null, such as NoopTriggerSettings, are skipped in both directions.
        if(settings.GetSettingsSubSectionKey(sensorLexicon) != null)
        {
          lexicon.ExchangeConfiguration(container, settings.GetSettingsSubSectionKey(sensorLexicon), settings, export);
        }
      }
    }

    /// <inheritdoc />
    public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
    {
      return AllTriggerSettings.SelectMany(settings => settings.GetAttributesCausingLayoutChange()).Append(activeTriggerMode);
    }

    #region Device discovery
    public void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation addedDeviceInformation)
    {
      // Every mode is notified, not just the active one, so inactive modes stay current for later
      // switches.
      foreach (var triggerSettingsAccordingToMode in AllTriggerSettings)
      {
        triggerSettingsAccordingToMode.OnAddDevice(deviceManager, addedDeviceInformation);
      }
    }

    public void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation)
    {
      foreach (var triggerSettingsAccordingToMode in AllTriggerSettings)
      {
        triggerSettingsAccordingToMode.OnRemoveDevice(deviceManager, removedDeviceInformation);
      }
    }

    public void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation, string oldName, string newName)
    {
      foreach (var triggerSettingsAccordingToMode in AllTriggerSettings)
      {
        triggerSettingsAccordingToMode.OnRenameDevice(deviceManager, renamedDeviceInformation, oldName, newName);
      }
    }

    public void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation)
    {
      foreach (var triggerSettingsAccordingToMode in AllTriggerSettings)
      {
        triggerSettingsAccordingToMode.OnUpdateDevice(deviceManager, updatedDeviceInformation);
      }
    }

    IDeviceDiscoveryNotificationFilter IDeviceDiscoveryObserver.NotificationFilter
    {
      get { return DeviceDiscoveryNotificationFilter.AlwaysNotifyAlwaysClearAndUpdateThenResume; }
    }
    #endregion

    /// <inheritdoc />
    public void Query(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels)
    {
      foreach (var settings in AllTriggerSettings)
      {
        settings.Query(driverOperations, enabledChannels);
      }

      // Same order as Configure, but without forcing the mode to None afterward.
      UpdateAvailableTriggerSettings(driverOperations);
      UpdateTriggerSettings();
    }
    #endregion

    #region ITriggerSettings implementation
    /// <inheritdoc />
    public bool HasSupportedSourcesForTriggerType(global::NationalInstruments.InstrumentFramework.AnalogInput.Advanced.TriggerType triggerType)
    {
      return AllTriggerSettings.Any(settings => settings.HasSupportedSourcesForTriggerType(triggerType));
    }
    #endregion

    #region Private members
    private void UpdateAvailableTriggerSettings(IDriverOperations driverOperations)
    {
      // Maps each mode to its UI string and to whether it currently has supported terminals.
      var availableTriggerSettingsDictionary = AllTriggerSettings.ToDictionary(
        settings => triggerModeForTriggerSettings[settings],
        settings => (IEnumValueInformation)new EnumValueInformation
        {
          ValueAsString = settings.ModeUIString,
          Enabled = settings.HasSupportedTerminals(),
        });

      var triggerMode = activeTriggerMode.CurrentValue;

      // If the current trigger mode is not enabled anymore or no longer supported at all, coerce it to None.
      if (!availableTriggerSettingsDictionary[triggerMode].Enabled)
      {
        triggerMode = TriggerMode.None;
      }

      activeTriggerMode.UpdateSupportedEnumValueInformationPairsAndValue(availableTriggerSettingsDictionary, triggerMode);
    }

    private void UpdateTriggerSettings()
    {
      // Lazily evaluated; it is enumerated only inside the first-call branch.
      var setTriggerSettings = AllTriggerSettings.Where(settings => settings.TriggerType.CurrentValue != Advanced.TriggerType.None);

      // Only the first update infers the mode from trigger types that are already set, such as
      // ones read by Query. Later updates leave the user's selection alone.
      if (firstCall)
      {
        firstCall = false;

        // If several settings already hold a type, the first one in the dictionary's enumeration
        // order wins.
        var activeTrigger = setTriggerSettings.FirstOrDefault();
        if (activeTrigger != null)
        {
          activeTriggerMode.CurrentValue = triggerSettingsForTriggerMode.First(kvp => ReferenceEquals(kvp.Value, activeTrigger)).Key;
        }
      }

      // Enumerated after any mode change above, so only the settings of the newly chosen mode are
      // left untouched.
      foreach (var inactiveTrigger in InactiveTriggerSettings)
      {
        inactiveTrigger.TriggerType.CurrentValue = Advanced.TriggerType.None;
      }

      // If the active trigger settings have no trigger type set, enable them
      if (ActiveTriggerSettings.TriggerType.CurrentValue == Advanced.TriggerType.None)
      {
        // Gives a newly chosen mode its default trigger type.
        ActiveTriggerSettings.Enable();
      }
    }

    private Triggers.ITriggerSettings ActiveTriggerSettings
    {
      // Looks up the selector's current value, so it throws if that mode has no entry.
      get { return triggerSettingsForTriggerMode[activeTriggerMode.CurrentValue]; }
    }

    private IEnumerable<Triggers.ITriggerSettings> InactiveTriggerSettings
    {
      // Removes the active instance with default equality, leaving every other mode's settings.
      get { return AllTriggerSettings.Except(new[] { ActiveTriggerSettings }); }
    }

    private IEnumerable<Triggers.ITriggerSettings> AllTriggerSettings
    {
      get { return triggerSettingsForTriggerMode.Values; }
    }

    /// <summary>
    /// Instance state; once cleared, it is never set again.
    /// </summary>
    private bool firstCall = true;
    private readonly IDictionary<TriggerMode, Triggers.ITriggerSettings> triggerSettingsForTriggerMode;
    private readonly IDictionary<Triggers.ITriggerSettings, TriggerMode> triggerModeForTriggerSettings;
    private readonly IEnumAttribute<TriggerMode> activeTriggerMode;
    #endregion
  }
  #endregion
}
