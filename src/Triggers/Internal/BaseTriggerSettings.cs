/*
 * Keeps a trigger-type and a trigger-source enum attribute consistent with the device's
 * capabilities, the enabled channels and a set of per-type trigger configurations supplied by a
 * derived class. The configuration stored under the current trigger type is the active one: it
 * supplies the terminals offered as sources and does the driver work. Configure stores the enabled
 * channels, refreshes both attributes, then hands the chosen source to the active configuration,
 * while Query reads type and source back from the driver. Device add, remove, update and rename
 * notifications reuse the same refresh path, which updates the type before the source, and
 * configuration exchange reads or writes both attributes plus the active configuration.
 */
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.AnalogInput.Utilities;
using NationalInstruments.Restricted;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal {
    /// <summary>
    /// Base for trigger settings: derived classes supply the supported trigger configurations, the
    /// mode-specific attributes and the driver query for the trigger type, and this class manages
    /// the shared type and source attributes around them.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "We have to couple to many trigger types.")]
    internal abstract class BaseTriggerSettings : Triggers.ITriggerSettings, IConfigurationExchange, IDeviceDiscoveryObserver {
        /// <summary>
        /// Fixes which trigger types appear in the type list and their display text; a type listed
        /// here without an entry in the configuration dictionary is shown but disabled.
        /// </summary>
        private static readonly IDictionary<TriggerType, string> UIStringForTriggerType = new Dictionary<TriggerType, string> {
            { Advanced.TriggerType.None, Strings.TriggerNone },
            { Advanced.TriggerType.AnalogEdge, Strings.TriggerAnalogEdge },
            { Advanced.TriggerType.AnalogWindow, Strings.TriggerAnalogWindow },
            { Advanced.TriggerType.DigitalEdge, Strings.TriggerDigitalEdge },
            { Advanced.TriggerType.Time, Strings.TriggerTime }
        };

        private const string TriggerTypeHelpSource = "AnalogInput.Triggers.TriggerType";
        private const string TriggerSourceHelpSource = "AnalogInput.Triggers.TriggerSource";

        /// <summary>
        /// Built once in the constructor by the derived class; its keys are the supported trigger
        /// types, and ActiveTriggerConfiguration indexes it by the current type, so it needs an
        /// entry for every value the type attribute can hold.
        /// </summary>
        private readonly IDictionary<TriggerType, ITriggerConfiguration> triggerConfigurationForTriggerType;

        /// <summary>
        /// The type that Configure last applied; starts at None so the first Configure with any
        /// other type takes the type-change branch.
        /// </summary>
        private TriggerType previousTriggerType;
        /// <summary>
        /// Replaced on each Configure call and empty until the first one, so source lists built in
        /// the constructor contain no channel-dependent entries.
        /// </summary>
        private IEnumerable<IChannel> enabledChannels;

        public abstract string ModeUIString { get; }

        public abstract string GetSettingsSubSectionKey(ConfigurationLexicon sensorLexicon);

        protected abstract IDictionary<TriggerType, ITriggerConfiguration> CreateSupportedTriggerConfigurationDictionary(IDeviceCapabilities deviceCapabilities, string currentTriggerSource);

        protected abstract IEnumerable<IAttribute> CollectTriggerModeSpecificAttributes();

        protected abstract void QueryTriggerType(IDriverOperations driverOperations, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "This is just the Configurability style")] out TriggerType triggerType);

        /// <summary>
        /// The order of steps matters: the dictionary must exist before the type attribute, because
        /// building the type list queries it, and the type attribute must exist before the source
        /// attribute, because the source list comes from ActiveTriggerConfiguration, which reads
        /// TriggerType.CurrentValue.
        /// </summary>
        public BaseTriggerSettings(IDeviceCapabilities deviceCapabilities) {
            EnabledChannels = Enumerable.Empty<IChannel>();
            DeviceCapabilities = deviceCapabilities;

            var terminal = GetDefaultTerminal(deviceCapabilities);

            previousTriggerType = Advanced.TriggerType.None;
            triggerConfigurationForTriggerType = CreateSupportedTriggerConfigurationDictionary(deviceCapabilities, terminal);

            TriggerType = CreateTriggerTypeAttribute(deviceCapabilities);
            TriggerSource = CreateTriggerSourceAttribute(deviceCapabilities);
        }

        public IEnumAttribute<TriggerType> TriggerType { get; }

        public IEnumAttribute<string> TriggerSource { get; }

        public ITriggerConfiguration ActiveTriggerConfiguration {
            get {
                return triggerConfigurationForTriggerType[TriggerType.CurrentValue];
            }
        }

        /// <summary>
        /// A single-element sequence, so only the active configuration's timing constraints take
        /// part.
        /// </summary>
        public IEnumerable<IAutoManageTimingConstraints> TimingConstraints => new[] { ActiveTriggerConfiguration.AutoManageTimingConstraints };

        IDeviceDiscoveryNotificationFilter IDeviceDiscoveryObserver.NotificationFilter => DeviceDiscoveryNotificationFilter.AlwaysNotifyAlwaysClearAndUpdateThenResume;

        protected IDeviceCapabilities DeviceCapabilities { get; }

        private IEnumerable<TriggerType> SupportedTriggerTypes => triggerConfigurationForTriggerType.Keys;

        private IEnumerable<ITriggerConfiguration> SupportedTriggerConfigurations => triggerConfigurationForTriggerType.Values;

        private IEnumerable<IChannel> EnabledChannels {
            get => enabledChannels;
            set => enabledChannels = value;
        }

        /// <summary>
        /// Physical channel sources of the enabled channels; the device uses these to decide which
        /// terminals and trigger kinds are possible.
        /// </summary>
        private IEnumerable<string> EnabledChannelSources => EnabledChannels.Select(c => c.Source.CurrentValue);

        /// <summary>
        /// Channel aliases, which analog trigger types offer as sources in addition to terminals.
        /// </summary>
        private IEnumerable<string> EnabledChannelAliases => EnabledChannels.Select(c => c.Alias.CurrentValue);

        /// <summary>
        /// Does nothing if a trigger type is already chosen; otherwise picks the first type, in the
        /// dictionary's enumeration order, that has at least one source, and leaves the type at
        /// None if none has.
        /// </summary>
        public void Enable() {
            if (TriggerType.CurrentValue != Advanced.TriggerType.None) {
                return;
            }

            foreach (var supportedTriggerType in SupportedTriggerTypes) {
                if (HasSupportedSourcesForTriggerType(supportedTriggerType)) {
                    TriggerType.CurrentValue = supportedTriggerType;
                    return;
                }
            }
        }

        /// <summary>
        /// True when at least one supported type yields a terminal for the current enabled
        /// channels; GetSupportedTypesEnumValuePairs uses this to decide between the full type list
        /// and a None-only list.
        /// </summary>
        public bool HasSupportedTerminals() {
            return SupportedTriggerTypes.SelectMany(triggerType => GetSupportedTerminalsForTriggerType(triggerType, EnabledChannelSources)).Any();
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "We are implementing an interface with default parameters.")]
        public IEnumerable<IAttribute> GetAttributesCausingLayoutChange() {
            return new[] { TriggerType };
        }

        /// <summary>
        /// Attributes of every supported configuration are included, not just the active one, so a
        /// configuration keeps its values while another type is selected.
        /// </summary>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes() {
            var attributes = new List<IAttribute>() { TriggerType, TriggerSource };
            attributes.AddRange(CollectTriggerModeSpecificAttributes());
            foreach (var supportedTriggerConfiguration in SupportedTriggerConfigurations) {
                attributes.AddRange(supportedTriggerConfiguration.CollectSynchronizedAttributes());
            }

            return attributes;
        }

        /// <summary>
        /// The type selector is always shown; the source selector appears only when the active
        /// configuration uses a source, and no configuration attributes appear while the type is
        /// None.
        /// </summary>
        public IEnumerable<IViewModelAttribute> CreateConfigurationPaneViewModelAttributesForDocument(IInstrument instrument, IGroupViewModelAttribute parent) {
            var attributes = new List<IViewModelAttribute>();
            attributes.Add(TriggerType.CreateEnumViewModelAttribute(instrument, parent, Strings.TriggerType));
            if (TriggerType.CurrentValue != Advanced.TriggerType.None) {
                if (ActiveTriggerConfiguration.HasSource) {
                    attributes.Add(TriggerSource.CreateEnumViewModelAttribute(instrument, parent, Strings.TriggerSource));
                }

                attributes.AddRange(ActiveTriggerConfiguration.CreateViewModelAttributes(instrument, parent));
            }

            return attributes;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is an interface method, we don't control the arguments.")]
        public void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation, string oldName, string newName) {
            var updateUI = false;
            var triggerSource = TriggerSource.CurrentValue;
            // The old device name is placed in the pattern as given; with old name Dev1 it matches
            // /Dev1/PFI0 and /Dev1//PFI0 but not /Dev10/PFI0 or Dev1/PFI0 without the leading
            // slash.
            var deviceSourcePattern = $"^\\{'/'}({oldName})\\{'/'}+"; //Match \\Dev\terminal

            if (Regex.Match(triggerSource, deviceSourcePattern).Success) {
                updateUI = true;
                triggerSource = triggerSource.ReplaceFirstMatch(oldName, newName);
            }

            // Each configuration's remembered source is renamed too, so switching back to that
            // type later restores the renamed terminal rather than the stale one.
            foreach (var supportedTriggerConfiguration in SupportedTriggerConfigurations) {
                var previousSource = supportedTriggerConfiguration.PreviousSource;
                if (Regex.Match(previousSource, deviceSourcePattern).Success) {
                    updateUI = true;
                    supportedTriggerConfiguration.PreviousSource = previousSource.ReplaceFirstMatch(oldName, newName);
                }
            }

            // The source list is rebuilt with renamed keys; if a rename makes two keys equal, the
            // first entry seen is kept and the later one dropped.
            var newSupportedPairs = new Dictionary<string, IEnumValueInformation>();
            foreach (var existingEnumValuePair in TriggerSource.SupportedEnumValueInformationPairs) {
                var key = existingEnumValuePair.Key;
                var enumInformation = existingEnumValuePair.Value;

                if (Regex.Match(key, deviceSourcePattern).Success) {
                    updateUI = true;
                    key = key.ReplaceFirstMatch(oldName, newName);
                }

                if (!newSupportedPairs.ContainsKey(key)) {
                    newSupportedPairs.Add(key, new EnumValueInformation {
                        ValueAsString = key,
                        Enabled = enumInformation.Enabled,
                        Icon = enumInformation.Icon,
                        Group = enumInformation.Group
                    });
                }
            }

            // If nothing referred to the old device name, both attributes are left untouched.
            if (!updateUI) {
                return;
            }

            TriggerSource.UpdateSupportedEnumValueInformationPairsAndValue(newSupportedPairs, triggerSource);
            // The refresh runs without coercion, so a source that is no longer valid is handled by
            // the non-coercing branches of UpdateTriggerSourceAttribute.
            UpdateTriggerSourceAndTypeAttributes(DeviceCapabilities, TriggerSource.CurrentValue, false);
        }

        /// <summary>
        /// The lexicon cast assumes the concrete ConfigurationLexicon type and fails with an
        /// exception for any other implementation.
        /// </summary>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export) {
            var typedLexicon = (ConfigurationLexicon)lexicon;
            lexicon.ExchangeConfiguration(container, typedLexicon.TriggerType, TriggerType, export);
            lexicon.ExchangeConfiguration(container, typedLexicon.TriggerSource, TriggerSource, export);
            // This uses the configuration for the type value held at this point; on import it is
            // the configuration of the type just read on the previous lines.
            lexicon.ExchangeConfiguration(container, typedLexicon.TriggerActiveConfiguration, ActiveTriggerConfiguration, export);

            // On import the loaded source becomes the active configuration's remembered source, so
            // the next Configure that sees a type change restores this source instead of picking
            // the first terminal.
            if (!export) {
                ActiveTriggerConfiguration.PreviousSource = TriggerSource.CurrentValue;
            }
        }

        public void Configure(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels) {
            EnabledChannels = enabledChannels;
            // With no channels only analog types are refreshed, because their sources are channel
            // aliases and those have just disappeared; the driver is not configured.
            if (!EnabledChannels.Any()) {
                if (TriggerType.CurrentValue.IsAnalog()) {
                    UpdateTriggerSourceAndTypeAttributes(DeviceCapabilities, TriggerSource.CurrentValue, false);
                }

                return;
            }

            // If the device cannot trigger with these channels, neither the attributes nor the
            // driver are touched.
            if (!DeviceCapabilities.SupportsTriggering(EnabledChannelSources)) {
                return;
            }

            // On a type change the new configuration's remembered source is tried and coercion is
            // on, so an unusable source falls back to the first supported terminal and keeps the
            // type, instead of resetting it to None.
            if (previousTriggerType != TriggerType.CurrentValue) {
                var bestTerminal = ActiveTriggerConfiguration.PreviousSource;
                UpdateTriggerSourceAndTypeAttributes(DeviceCapabilities, bestTerminal, true);
                previousTriggerType = TriggerType.CurrentValue;
            } else {
                UpdateTriggerSourceAndTypeAttributes(DeviceCapabilities, TriggerSource.CurrentValue, false);
            }

            // The driver is configured only when the current type still has sources after the
            // refresh, which also skips it when the refresh moved the type to None and None has
            // none.
            if (HasSupportedSourcesForTriggerType(TriggerType.CurrentValue)) {
                var parameters = new BaseTriggerParameters(TriggerSource.CurrentValue);
                ActiveTriggerConfiguration.Configure(driverOperations, parameters);
            }
        }

        /// <summary>
        /// The enabledChannels argument is not used; the channels stored by the last Configure
        /// decide whether the driver is queried.
        /// </summary>
        public void Query(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels) {
            if (HasSupportedSourcesForTriggerType(TriggerType.CurrentValue)) {
                QueryTriggerType(driverOperations, out var triggerType);
                // The type is assigned before ActiveTriggerConfiguration is read, so the source
                // query goes to the configuration of the type the driver reported.
                TriggerType.CurrentValue = triggerType;
                ActiveTriggerConfiguration.Query(driverOperations, out var queriedTriggerParameters);
                // An empty or null queried source keeps the current source value.
                if (!string.IsNullOrEmpty(queriedTriggerParameters.Source)) {
                    TriggerSource.CurrentValue = queriedTriggerParameters.Source;
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is an interface method, we don't control the arguments.")]
        public void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation discoveredDeviceInformation) {
            UpdateTriggerSourceAndTypeAttributes(DeviceCapabilities, TriggerSource.CurrentValue, false);
        }

        public void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation) {
            UpdateTriggerSourceAndTypeAttributes(DeviceCapabilities, TriggerSource.CurrentValue, false);
        }

        public void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation) {
            UpdateTriggerSourceAndTypeAttributes(DeviceCapabilities, TriggerSource.CurrentValue, false);
        }

        /// <summary>
        /// Analog types need device support for analog triggers with these channels plus at least
        /// one enabled channel, whose alias serves as source; other types need at least one
        /// terminal from their configuration, and a type with no configuration has none.
        /// </summary>
        public bool HasSupportedSourcesForTriggerType(TriggerType triggerType) {
            if (triggerType.IsAnalog()) {
                return DeviceCapabilities.SupportsAnalogTriggers(EnabledChannelSources) && EnabledChannelAliases.Any();
            } else {
                return GetSupportedTerminalsForTriggerType(triggerType, EnabledChannelSources).Any();
            }
        }

        /// <summary>
        /// The enabledChannelSources argument is not used; the EnabledChannelSources property is
        /// passed on instead.
        /// </summary>
        private IEnumerable<string> GetSupportedTerminalsForTriggerType(TriggerType triggerType, IEnumerable<string> enabledChannelSources) {
            if (triggerConfigurationForTriggerType.ContainsKey(triggerType)) {
                return triggerConfigurationForTriggerType[triggerType].GetSupportedTerminals(DeviceCapabilities, EnabledChannelSources);
            } else {
                return Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// None stays selectable as a value but is hidden from the list the user sees.
        /// </summary>
        private IEnumValueInformation GetEnumValueInformationForTriggerType(bool enabled, TriggerType triggerType, string uiString) {
            return new EnumValueInformation {
                ValueAsString = uiString,
                Enabled = enabled,
                Hidden = triggerType == Advanced.TriggerType.None
            };
        }

        /// <summary>
        /// With no usable terminal for any type, the list holds only an enabled None entry;
        /// otherwise every type from UIStringForTriggerType is listed, enabled only when it has
        /// both a configuration and sources.
        /// </summary>
        private Dictionary<TriggerType, IEnumValueInformation> GetSupportedTypesEnumValuePairs(IDeviceCapabilities deviceCapabilities) {
            var supportedTerminals = deviceCapabilities.Terminals;
            var options = new Dictionary<TriggerType, IEnumValueInformation>();
            if (HasSupportedTerminals()) {
                foreach (var uiStringForTriggerTypeItem in UIStringForTriggerType) {
                    var triggerType = uiStringForTriggerTypeItem.Key;
                    var uiString = uiStringForTriggerTypeItem.Value;

                    var hasTerminals = HasSupportedSourcesForTriggerType(triggerType);
                    var hasTriggerConfiguration = triggerConfigurationForTriggerType.ContainsKey(triggerType);
                    var supported = hasTerminals && hasTriggerConfiguration;
                    options.Add(triggerType, GetEnumValueInformationForTriggerType(supported, triggerType, uiString));
                }
            } else {
                var noneEnumInfo = new EnumValueInformation {
                    ValueAsString = Strings.TriggerNone,
                    Enabled = true
                };
                options = new Dictionary<TriggerType, IEnumValueInformation> { { Advanced.TriggerType.None, noneEnumInfo } };
            }

            return options;
        }

        /// <summary>
        /// A coercible enum attribute defaulting to None, read-only in monitor mode and applied
        /// only when the instrument transitions to stopped.
        /// </summary>
        private IEnumAttribute<TriggerType> CreateTriggerTypeAttribute(IDeviceCapabilities deviceCapabilities) {
            var enumPairs = this.GetSupportedTypesEnumValuePairs(deviceCapabilities);
            return AttributeFactory.CreateEnumCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.OnTransitionToStoppedOnly,
                new HelpSource(TriggerTypeHelpSource),
                enumPairs,
                Advanced.TriggerType.None);
        }

        /// <summary>
        /// Returns an empty string when the device reports no terminals; the result is passed to
        /// the derived class as the starting source for its configurations.
        /// </summary>
        private string GetDefaultTerminal(IDeviceCapabilities deviceCapabilities) {
            var terminals = deviceCapabilities.Terminals;
            if (!terminals.Any()) {
                return string.Empty;
            }

            return terminals.First();
        }

        /// <summary>
        /// When no terminal is supported, an empty-string entry is added so the attribute always
        /// has at least one value and First() has something to return.
        /// </summary>
        private IEnumAttribute<string> CreateTriggerSourceAttribute(IDeviceCapabilities deviceCapabilities) {
            var enumPairs = GetSupportedTerminalsEnumValuePairs(deviceCapabilities);

            if (enumPairs.IsEmpty()) {
                var defaultPair = new Dictionary<string, IEnumValueInformation>();
                defaultPair.Add(string.Empty, new EnumValueInformation() {
                    ValueAsString = string.Empty,
                    Enabled = true,
                    Icon = null,
                    Group = 0,
                });

                enumPairs = defaultPair;
            }

            return AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.OnTransitionToStoppedOnly,
                new HelpSource(TriggerSourceHelpSource),
                enumPairs,
                enumPairs.First().Key);
        }

        /// <summary>
        /// Terminals come from the active configuration; for analog types the channel aliases are
        /// added, and Union drops aliases that equal a terminal so Add does not meet a repeated
        /// key.
        /// </summary>
        private Dictionary<string, IEnumValueInformation> GetSupportedTerminalsEnumValuePairs(IDeviceCapabilities deviceCapabilities) {
            var terminals = ActiveTriggerConfiguration.GetSupportedTerminals(deviceCapabilities, EnabledChannelSources);
            if (TriggerType.CurrentValue.IsAnalog()) {
                terminals = terminals.Union(EnabledChannelAliases);
            }

            var options = new Dictionary<string, IEnumValueInformation>();
            foreach (var terminal in terminals) {
                options.Add(terminal, new EnumValueInformation() {
                    ValueAsString = terminal,
                    Enabled = true,
                    Icon = null,
                    Group = 0
                });
            }

            return options;
        }

        /// <summary>
        /// The type is updated first because the source list depends on the resulting type: if the
        /// type falls back to None, the source list is built from None's configuration.
        /// </summary>
        private void UpdateTriggerSourceAndTypeAttributes(IDeviceCapabilities deviceCapabilities, string desiredTriggerSource, bool coerceTriggerSource) {
            UpdateTriggerTypeAttribute(deviceCapabilities, desiredTriggerSource);
            UpdateTriggerSourceAttribute(deviceCapabilities, desiredTriggerSource, coerceTriggerSource);
        }

        private void UpdateTriggerSourceAttribute(IDeviceCapabilities deviceCapabilities, string desiredTriggerSource, bool coerceTriggerSource) {
            var supportedTerminalEnumPairs = GetSupportedTerminalsEnumValuePairs(deviceCapabilities);
            // Resolution order when the desired source is not offered: follow a renamed channel
            // alias, keep an unknown value as a disabled entry, coerce to the first terminal, or
            // fall back to the first terminal and reset the type to None.
            if (!supportedTerminalEnumPairs.ContainsKey(desiredTriggerSource)) {
                // Example: the source was alias Temp, the channel was renamed to Oven, and its
                // PreviousAlias still holds Temp, so the source follows to Oven; the new alias is
                // expected to be in the analog list.
                if (EnabledChannels.Select(c => c as Channel).WhereNotNull().FirstOrDefault(c => c.PreviousAlias.CurrentValue.Equals(desiredTriggerSource)) is Channel channel) {
                    desiredTriggerSource = channel.Alias.CurrentValue;
                } else if ((!deviceCapabilities.Terminals.Contains(desiredTriggerSource) && !string.IsNullOrEmpty(desiredTriggerSource)) || !supportedTerminalEnumPairs.Any()) {
                    supportedTerminalEnumPairs.Add(desiredTriggerSource, new EnumValueInformation() {
                        ValueAsString = desiredTriggerSource,
                        Enabled = false,
                        Icon = null,
                        Group = 1,
                    });
                } else if (coerceTriggerSource && supportedTerminalEnumPairs.Any()) {
                    desiredTriggerSource = supportedTerminalEnumPairs.First().Key;
                } else {
                    desiredTriggerSource = supportedTerminalEnumPairs.First().Key;
                    TriggerType.CurrentValue = Advanced.TriggerType.None;
                }
            }

            TriggerSource.UpdateSupportedEnumValueInformationPairsAndValue(supportedTerminalEnumPairs, desiredTriggerSource);
        }

        /// <summary>
        /// The current type is kept only if it is still listed and enabled; otherwise it becomes
        /// None, which the None-only list from GetSupportedTypesEnumValuePairs always contains.
        /// </summary>
        private void UpdateTriggerTypeAttribute(IDeviceCapabilities deviceCapabilities, string desiredTriggerSource) {
            var supportedTypeEnumPairs = GetSupportedTypesEnumValuePairs(deviceCapabilities);
            var desiredTriggerType = TriggerType.CurrentValue;

            if (!supportedTypeEnumPairs.ContainsKey(desiredTriggerType) || !supportedTypeEnumPairs[desiredTriggerType].Enabled) {
                desiredTriggerType = Advanced.TriggerType.None;
            }

            TriggerType.UpdateSupportedEnumValueInformationPairsAndValue(supportedTypeEnumPairs, desiredTriggerType);
        }

        private enum TerminalAvailability {
            Available,
            Unavailable
        }
    }
}
