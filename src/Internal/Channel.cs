/*
 * Models one analog-input hardware channel as a set of attributes: measurement type (SensorType),
 * source, terminal configuration, coupling, a live display value and two driver-attribute
 * collections. It keeps one SensorConfiguration per sensor type, and the current SensorType value
 * selects which one is active. ConfigureChannel pushes settings to the driver and decides what to
 * rebuild by comparing SensorType and Source with the PreviousSensorType and PreviousSource
 * snapshots, which only UpdatePreviousValues refreshes. Query reads driver state back into the
 * attributes, and UpdateData feeds measured samples into DisplayValue. The remaining members build
 * view models for the configuration pane, the table and the selectable item, and import or export
 * settings through a configuration lexicon.
 */
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Document;
using NationalInstruments.InstrumentFramework.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
    internal sealed class Channel : HardwareChannel<IDriverOperations, IDeviceCapabilities>
    {
        /// <summary>
        /// Lookup from each terminal configuration to its localized label.
        /// UpdateTerminalConfigurationAttribute and Query index into it, so a terminal
        /// configuration that is missing from this table makes those indexers throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<TerminalConfiguration, string> terminalConfigurationEnumValuePairs =
            new Dictionary<TerminalConfiguration, string>
            {
                { AnalogInput.TerminalConfiguration.Default, Resources.Strings.DefaultTerminalConfiguration },
                { AnalogInput.TerminalConfiguration.Rse, Resources.Strings.Rse },
                { AnalogInput.TerminalConfiguration.Nrse, Resources.Strings.Nrse },
                { AnalogInput.TerminalConfiguration.Differential, Resources.Strings.Differential },
                { AnalogInput.TerminalConfiguration.Pseudodifferential, Resources.Strings.Pseudodifferential },
            };

        /// <summary>
        /// Localized coupling labels. UpdateCouplingAttribute indexes this table with every
        /// coupling that the sensor configuration reports, so only AC and DC can be offered without
        /// throwing.
        /// </summary>
        private readonly Dictionary<Coupling, string> couplingEnumValuePairs =
           new Dictionary<Coupling, string>
           {
                { AnalogInput.Coupling.AC, Resources.Strings.AC },
                { AnalogInput.Coupling.DC, Resources.Strings.DC }
           };

        /// <summary>
        /// Regular driver attributes are configured on every ConfigureChannel call, whereas the
        /// delayed collection is configured only through ConfigureDelayedDriverAttributes. Query
        /// reads back both collections.
        /// </summary>
        private readonly IDriverAttributeCollection driverAttributes;
        private readonly IDriverAttributeCollection delayedDriverAttributes;

        /// <summary>
        /// The initialization order matters. The sensor-type attribute is built from
        /// ConfigurationForSensorType, ActiveFunction is built from SensorType, and the
        /// terminal-configuration and coupling updates read Source, ActiveSensorConfiguration and
        /// ChannelParameters, so each of these must already be assigned when it is read.
        /// </summary>
        public Channel(HardwareChannelConstructorParameters<IDeviceCapabilities> parameters, SensorType sensorType, IDriverAttributeCollection driverAttributes, IDriverAttributeCollection delayedDriverAttributes)
            : base(parameters)
        {
            ConfigurationForSensorType = SensorManager.Instance.CreateSensorConfigurations(parameters.Capabilities);
            SensorType = CreateSensorTypeAttribute(parameters.Capabilities, sensorType);
            // Built from the already coerced SensorType value, so on the first ConfigureChannel
            // the two attributes match and no sensor-type change is detected unless the user has
            // changed the type since.
            PreviousSensorType = CreateSensorTypeAttribute(parameters.Capabilities, SensorType.CurrentValue);
            ActiveFunction = CreateActiveFunctionAttribute();
            Source = CreateSourceAttribute(parameters.Source, UpdateBehavior.MarkOnValueChange);
            UpdateSourceAttribute();
            // Duplicated after UpdateSourceAttribute, so the snapshot holds the adjusted source
            // and its supported list rather than the raw constructor parameter.
            PreviousSource = Source.Duplicate();
            PreviousAlias = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.MarkOnValueChange, new HelpSource(this, nameof(PreviousAlias)), parameters.Alias);

            // The active configuration is reset for the current source before its units are read,
            // so the display value starts in the units of that configuration.
            ActiveSensorConfiguration.Reset(Source.CurrentValue);
            Units units = ActiveSensorConfiguration.Units.CurrentValue;
            // NaN marks that nothing has been measured yet.
            DisplayValue = CreateDoubleAttribute(units, new HelpSource(this, nameof(DisplayValue)), double.NaN);
            TerminalConfiguration = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.NotSelfLiveUpdatable, new HelpSource("AnalogInput.SensorConfiguration.TerminalConfiguration"),
                terminalConfigurationEnumValuePairs,
                AnalogInput.TerminalConfiguration.Default /*CoerceWhenUpdateRequired with the source update handles coercing to the top terminal configuration*/);
            // Narrows the list to Default plus the terminal configurations that the current source
            // supports.
            UpdateTerminalConfigurationAttribute();
            Coupling = AttributeFactory.CreateEnumCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.NotSelfLiveUpdatable, new HelpSource("AnalogInput.SensorConfiguration.Coupling"), couplingEnumValuePairs, AnalogInput.Coupling.AC);
            // Needs both TerminalConfiguration and Coupling to be assigned first, because
            // ChannelParameters reads their current values.
            ResetCouplingAttribute();
            this.driverAttributes = driverAttributes;
            this.delayedDriverAttributes = delayedDriverAttributes;
            // Starts empty. UpdateVisibleDriverAttributes fills it after a driver query or
            // configure.
            VisibleDriverAttributes = AttributeFactory.CreateArrayAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.NotSelfLiveUpdatable, new HelpSource(this, nameof(VisibleDriverAttributes)), new string[] { });
            Logger.LogMeasurementType(SensorType.CurrentValue);
        }

        /// <summary>
        /// Copy constructor: every attribute, every per-type sensor configuration and both
        /// driver-attribute collections are duplicated, so that edits to the copy go to its own
        /// attribute instances.
        /// </summary>
        public Channel(Channel clone, IChannelCollection channelCollection)
            : base(clone, channelCollection)
        {
            ConfigurationForSensorType = new Dictionary<SensorType, SensorConfiguration>(clone.ConfigurationForSensorType.ToDictionary(pair => pair.Key, pair => pair.Value.Duplicate()));
            SensorType = clone.SensorType.Duplicate();
            PreviousSensorType = clone.PreviousSensorType.Duplicate();
            ActiveFunction = clone.ActiveFunction.Duplicate();
            Source = clone.Source.Duplicate();
            PreviousSource = clone.PreviousSource.Duplicate();
            PreviousAlias = clone.PreviousAlias.Duplicate();
            DisplayValue = clone.DisplayValue.Duplicate();
            TerminalConfiguration = clone.TerminalConfiguration.Duplicate();
            Coupling = clone.Coupling.Duplicate();
            driverAttributes = clone.driverAttributes.Duplicate();
            delayedDriverAttributes = clone.delayedDriverAttributes.Duplicate();
            VisibleDriverAttributes = clone.VisibleDriverAttributes.Duplicate();
        }

        public IEnumAttribute<SensorType> SensorType { get; private set; }

        public IReadOnlyDictionary<SensorType, SensorConfiguration> ConfigurationForSensorType { get; private set; }

        public IDoubleAttribute DisplayValue { get; private set; }

        public override IEnumAttribute<string> Source { get; protected set; }

        public override IEnumAttribute<string> ActiveFunction { get; protected set; }

        public IEnumAttribute<TerminalConfiguration> TerminalConfiguration { get; private set; }

        public IEnumAttribute<Coupling> Coupling { get; private set; }

        /// <summary>
        /// Resolved on every access, so anything that reads it follows SensorType changes at once.
        /// A sensor type without an entry in the dictionary throws KeyNotFoundException.
        /// </summary>
        public SensorConfiguration ActiveSensorConfiguration => ConfigurationForSensorType[SensorType.CurrentValue];

        internal IStringAttribute PreviousAlias { get; private set; }

        internal IEnumAttribute<SensorType> PreviousSensorType { get; private set; }

        /// <summary>
        /// Get-only. After construction, its contents change only through
        /// UpdateSupportedEnumValueInformationPairsAndValue.
        /// </summary>
        internal IEnumAttribute<string> PreviousSource { get; }

        /// <summary>
        /// Matches only the channel's current source, by string equality. It returns false while
        /// Source is still null.
        /// </summary>
        protected override Predicate<string> ShouldConsiderSource => source => Source != null && Source.CurrentValue.Equals(source);

        protected override bool PreventRenamesWhenPidsAreDifferent => false;

        protected override bool UpdateSourceDropDownOnForceRename => true;

        protected override bool AllowAutomaticSourceSwitchWhenSourceUnsupported => false;

        /// <summary>
        /// Builds a fresh parameter object from the current attribute values on every read. Each
        /// use inside ConfigureChannel therefore sees any value that was changed by an earlier
        /// step.
        /// </summary>
        private IChannelParameters ChannelParameters
        {
            get
            {
                return ActiveSensorConfiguration.CreateChannelParameters(Alias.CurrentValue, Enabled.CurrentValue, Source.CurrentValue, TerminalConfiguration.CurrentValue, Coupling.CurrentValue);
            }
        }

        /// <summary>
        /// Holds the driver-reported terminal configuration whose label was last folded into the
        /// Default entry. UpdateTerminalConfigurationAttribute resets it to Default, so the next
        /// Query rebuilds the label.
        /// </summary>
        private TerminalConfiguration DefaultTerminalConfiguration { get; set; }

        private IArrayAttribute<string> VisibleDriverAttributes { get; set; }

        /// <summary>
        /// Reads the channel state back from the driver and returns at once when the device is
        /// missing. A disabled channel only gets a NaN display value, and its sensor type and
        /// source are left untouched.
        /// </summary>
        public void Query(IDriverOperations driverOperations)
        {
            if (DevicePresence == DevicePresence.Missing)
            {
                return;
            }

            string alias = Alias.CurrentValue;
            bool enabled;
            SensorType sensorType;
            driverOperations.QuerySensor(alias, out enabled, out sensorType);
            Enabled.CurrentValue = enabled;
            if (!enabled)
            {
                // Units is queried first, before each reset, to ensure that the proper units are used in the display value until it is updated
                IUnits units = UnitsFactory.CreateMetricUnits(ActiveSensorConfiguration.Units.CurrentValue);
                // Shows NaN over an unbounded range, still marked available, in the units of the
                // active configuration.
                DisplayValue.UpdateRangeAndValue(double.NaN, double.NegativeInfinity, double.PositiveInfinity, units);
                DisplayValue.MarkAvailable();
                return;
            }

            // Must be assigned before the query below, because ActiveSensorConfiguration follows
            // SensorType, so the query then goes to the configuration of the type that the driver
            // reported.
            SensorType.CurrentValue = sensorType;

            IChannelParameters channelParameters;
            ActiveSensorConfiguration.Query(alias, driverOperations, out channelParameters);

            Source.CurrentValue = channelParameters.Source;

            // Coerce the terminal configuration to match the driver default
            if (TerminalConfiguration.CurrentValue == AnalogInput.TerminalConfiguration.Default)
            {
                // Note that this attribute currently never becomes available/unavailable
                if(DefaultTerminalConfiguration != channelParameters.TerminalConfiguration)
                {
                    // Throws KeyNotFoundException if the driver reports a terminal configuration
                    // that has no entry in terminalConfigurationEnumValuePairs.
                    string localizedDefaultTerminalConfigurationString = terminalConfigurationEnumValuePairs[channelParameters.TerminalConfiguration];
                    // The Default entry's label becomes DefaultTerminalConfigurationFormatString
                    // filled with the plain Default label and the label of the driver-reported
                    // configuration.
                    string localizedFormatString = string.Format(Resources.Strings.DefaultTerminalConfigurationFormatString, Resources.Strings.DefaultTerminalConfiguration, localizedDefaultTerminalConfigurationString);
                    var newSupportedEnumValuePairs = new Dictionary<TerminalConfiguration, string>();
                    // Copies every currently supported entry with its existing label and replaces
                    // only the Default entry's text.
                    foreach (var pair in TerminalConfiguration.SupportedEnumValueInformationPairs)
                    {
                        var localizedString = pair.Value.ValueAsString;
                        if(pair.Key.Equals(AnalogInput.TerminalConfiguration.Default))
                        {
                            localizedString = localizedFormatString;
                        }

                        newSupportedEnumValuePairs.Add(pair.Key, localizedString);
                    }

                    // The enum's value is always coerced to default so that it is coerced
                    // to the lowest common super set of its terminal configurations
                    TerminalConfiguration.UpdateSupportedEnumValuePairsAndValue(newSupportedEnumValuePairs, AnalogInput.TerminalConfiguration.Default);
                    // Recorded so that later queries skip the rebuild until
                    // UpdateTerminalConfigurationAttribute resets it.
                    DefaultTerminalConfiguration = channelParameters.TerminalConfiguration;
                }
            }

            // Both collections are queried with the parameters that the sensor configuration
            // returned. The visible list is then recomputed because attribute availability may
            // have changed.
            driverAttributes.Query(driverOperations, channelParameters);
            delayedDriverAttributes.Query(driverOperations, channelParameters);
            UpdateVisibleDriverAttributes();
        }

        /// <summary>
        /// Expects at least one sample, because Last throws InvalidOperationException on an empty
        /// array.
        /// </summary>
        public void UpdateData(PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval, double[] samples)
        {
            // Get the last sample in window so that we don't skip "spikes" in the data
            double displayValue = samples.Last();

            // Units are rebuilt on each call, so a units change in the active configuration
            // applies from the next sample onward.
            IUnits units = UnitsFactory.CreateMetricUnits(ActiveSensorConfiguration.Units.CurrentValue);
            DisplayValue.UpdateRangeAndValue(displayValue, double.NegativeInfinity, double.PositiveInfinity, units);
            DisplayValue.MarkAvailable();
        }

        /// <summary>
        /// The default group is always built. When the device is missing, only that group is
        /// returned. Otherwise the active sensor configuration, advanced, appearance and
        /// documentation groups follow, in that order.
        /// </summary>
        public override IEnumerable<IViewModelAttribute> CreateConfigurationPaneViewModelAttributes(IInstrument instrument)
        {
            var configurationPaneViewModelAttributes = new List<IViewModelAttribute>();

            IGroupViewModelAttribute defaultGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Strings.Default, true, false, null, new HelpSource(this, "DefaultGroup"));
            defaultGroup.Children = CreateDefaultGroupViewModelAttributes(instrument, defaultGroup);
            configurationPaneViewModelAttributes.Add(defaultGroup);

            if (DevicePresence == DevicePresence.Missing)
            {
                return configurationPaneViewModelAttributes;
            }

            IGroupViewModelAttribute activeSensorConfigurationGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(ActiveSensorConfiguration.Label, false, false, null,
                new HelpSource(this, "ActiveSensorConfigurationGroup"));
            activeSensorConfigurationGroup.Children = ActiveSensorConfiguration.CreateViewModelAttributes(instrument, activeSensorConfigurationGroup);
            configurationPaneViewModelAttributes.Add(activeSensorConfigurationGroup);

            IGroupViewModelAttribute advancedGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Resources.Strings.Advanced, false, false, null,
                new HelpSource(this, "AdvanceGroup"));
            // The advanced list includes the driver attributes, and only the entries flagged
            // ShowInConfigurationPane are kept. The Where is lazy, so the filter runs each time
            // Children is enumerated.
            advancedGroup.Children = CreateAdvancedGroupViewModelAttributes(instrument, advancedGroup).Where(a => a.ShowInConfigurationPane);
            configurationPaneViewModelAttributes.Add(advancedGroup);

            IGroupViewModelAttribute appearanceGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(NationalInstruments.InstrumentFramework.Resources.Strings.Appearance, false, false, null,
                new HelpSource(this, "AppearanceConfigurationGroup"));
            appearanceGroup.Children = CreateAppearanceGroupViewModelAttributes(instrument, appearanceGroup);
            configurationPaneViewModelAttributes.Add(appearanceGroup);

            IGroupViewModelAttribute documentationGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(NationalInstruments.InstrumentFramework.Resources.Strings.Documentation, false, true, null,
                new HelpSource(this, "DocumentationGroup"));
            documentationGroup.Children = CreateDocumentationGroupViewModelAttributes(instrument, documentationGroup);
            configurationPaneViewModelAttributes.Add(documentationGroup);

            return configurationPaneViewModelAttributes;
        }

        /// <summary>
        /// Calls UpdateDisplayValue before building the display-value view model, so that a stopped
        /// instrument shows the value in the active configuration's current units.
        /// </summary>
        public override ISelectableItemViewModel CreateSelectableItemViewModel(IInstrument instrument)
        {
            IStringViewModelAttribute aliasReadOnlyViewModelAttribute = Alias.CreateReadOnlyStringViewModelAttribute(instrument, null, string.Empty);
            UpdateDisplayValue(instrument);
            IDoubleViewModelAttribute displayValueViewModelAttribute = DisplayValue.CreateFastReadOnlyDoubleViewModelAttribute(instrument, null, string.Empty);
            IEnumViewModelAttribute sensorTypeReadOnlyViewModelAttribute = SensorType.CreateReadOnlyEnumViewModelAttribute(instrument, null, string.Empty);
            IEnumViewModelAttribute sourceReadOnlyViewModelAttribute = Source.CreateReadOnlyEnumViewModelAttribute(instrument, null, string.Empty);
            // The lambdas re-read ActiveSensorConfiguration on every evaluation, so minimum and
            // maximum follow later changes of the sensor type.
            IDoubleViewModelAttribute minimumAttribute = DynamicViewModelAttributeFactory.CreateDynamicDoubleViewModelAttribute(instrument, () => ActiveSensorConfiguration.Minimum, null, string.Empty, false, true, Controls.NumericTextBoxInteractionModes.KeyboardEntryOnly);
            IDoubleViewModelAttribute maximumAttribute = DynamicViewModelAttributeFactory.CreateDynamicDoubleViewModelAttribute(instrument, () => ActiveSensorConfiguration.Maximum, null, string.Empty, false, true, Controls.NumericTextBoxInteractionModes.KeyboardEntryOnly);
            IStringViewModelAttribute plotColorReadOnlyViewModelAttribute = PlotColor.CreateReadOnlyStringViewModelAttribute(instrument, null, Strings.Color);
            IPlotThicknessViewModelAttribute plotThicknessReadOnlyViewModelAttribute = PlotThickness.CreateReadOnlyPlotThicknessViewModelAttribute(instrument, null, Strings.PlotThickness);
            IBooleanViewModelAttribute plotVisibleViewModelAttribute = PlotVisible.CreateBooleanViewModelAttribute(instrument, null, string.Empty);

            return SelectableItemViewModelFactory.CreateSelectableItemViewModel(this, aliasReadOnlyViewModelAttribute, displayValueViewModelAttribute, sensorTypeReadOnlyViewModelAttribute, sourceReadOnlyViewModelAttribute, plotColorReadOnlyViewModelAttribute, plotThicknessReadOnlyViewModelAttribute, plotVisibleViewModelAttribute, minimumAttribute, maximumAttribute);
        }

        /// <summary>
        /// Alias and source are excluded from multiselect, and the display value is live-updated in
        /// the row.
        /// </summary>
        public override ITableRowViewModel CreateTableRowViewModel(IInstrument instrument)
        {
            IStringViewModelAttribute aliasViewModelAttribute = Alias.CreateStringViewModelAttribute(instrument, null, string.Empty, CanApplyAlias);
            aliasViewModelAttribute.ParticipatesInMultiselect = false;
            IDoubleViewModelAttribute displayValueViewModelAttribute = DisplayValue.CreateDoubleViewModelAttribute(instrument, null, string.Empty, Controls.NumericTextBoxInteractionModes.KeyboardEntryOnly);
            displayValueViewModelAttribute.LiveUpdate = true;
            IEnumViewModelAttribute sourceViewModelAttribute = Source.CreateEnumViewModelAttribute(instrument, null, string.Empty, EnumControlType.ComboBox);
            sourceViewModelAttribute.ParticipatesInMultiselect = false;
            // Read-only color cell; the data template is picked in higher UI levels.
            IStringViewModelAttribute colorViewModelAttribute = PlotColor.CreateReadOnlyStringViewModelAttribute(instrument, null, Strings.Color, StringControlType.ComboBox); // data template chosen in higher levels of UI
            return new TableRowViewModel(this, aliasViewModelAttribute, displayValueViewModelAttribute, sourceViewModelAttribute, CreateTableViewModelAttributes(instrument), colorViewModelAttribute, null, null);
        }

        /// <summary>
        /// Combines the active configuration's layout attributes with SensorType, Source and
        /// VisibleDriverAttributes. A change in the list of visible driver tags therefore also
        /// triggers a new layout.
        /// </summary>
        public override IEnumerable<IAttribute> GetChannelAttributesCausingLayoutChange()
        {
            var channelAttributesCausingLayoutChange = new List<IAttribute>();
            channelAttributesCausingLayoutChange.AddRange(ActiveSensorConfiguration.GetAttributesCausingLayoutChange().ToList());
            channelAttributesCausingLayoutChange.Add(SensorType);
            channelAttributesCausingLayoutChange.Add(Source);
            channelAttributesCausingLayoutChange.Add(VisibleDriverAttributes);
            return channelAttributesCausingLayoutChange;
        }

        /// <summary>
        /// Table rows are grouped by measurement type.
        /// </summary>
        public override IAttribute GetGroupByAttributeForTable()
        {
            return SensorType;
        }

        public override IChannel Duplicate(IChannelCollection channelCollection)
        {
            return new Channel(this, channelCollection);
        }

        public override Controls.Range<double> CreateRange(double minimum, double maximum)
        {
            // The range comes from the active configuration through CreateRangeSlice.
            return CreateRangeSlice(ActiveSensorConfiguration);
        }

        /// <summary>
        /// Uses the scaled range when the configuration implements IScalable and scaling is
        /// enabled. Otherwise it uses the raw limits; for example, Minimum -10 and Maximum 10 give
        /// the range -10 to 10.
        /// </summary>
        internal static Controls.Range<double> CreateRangeSlice(SensorConfiguration sensorConfiguration)
        {
            IScalable scalableSensorConfiguration = sensorConfiguration as IScalable;
            if (scalableSensorConfiguration != null && scalableSensorConfiguration.ScaleEnabled.CurrentValue)
            {
                return scalableSensorConfiguration.CreateScaledRange();
            }
            else
            {
                return Controls.Range.Create(sensorConfiguration.Minimum.CurrentValue, sensorConfiguration.Maximum.CurrentValue);
            }
        }

        /// <summary>
        /// ConfigureChannel detects changes only against these snapshots, so until this runs, every
        /// ConfigureChannel call treats the same sensor-type or source change as new. The supported
        /// lists are copied together with the values so that each snapshot can hold its value.
        /// </summary>
        internal void UpdatePreviousValues()
        {
            PreviousAlias.CurrentValue = Alias.CurrentValue;
            PreviousSensorType.UpdateSupportedEnumValueInformationPairsAndValue(SensorType.SupportedEnumValueInformationPairs, SensorType.CurrentValue);
            PreviousSource.UpdateSupportedEnumValueInformationPairsAndValue(Source.SupportedEnumValueInformationPairs, Source.CurrentValue);
        }

        /// <summary>
        /// Configures the delayed collection with the current parameters, then refreshes the
        /// visible tags.
        /// </summary>
        internal void ConfigureDelayedDriverAttributes(IDriverOperations driverOperations)
        {
            delayedDriverAttributes.Configure(driverOperations, ChannelParameters);
            UpdateVisibleDriverAttributes();
        }

        protected override IEnumerable<string> GetSupportedSources()
        {
            // Only sources that are valid for the active sensor type are offered.
            return DeviceCapabilities.GetSupportedSourcesForSensorType(ActiveSensorConfiguration.SensorType);
        }

        /// <summary>
        /// Refreshes the enabled sensor types and the ActiveFunction mirror after the device
        /// capabilities change.
        /// </summary>
        protected override void OnDiscoveredChannelsChanged()
        {
            UpdateSensorTypeAttribute();
            UpdateActiveFunctionAttribute();
            // We need to update any additional source attributes here to account for the fact that we potentially changed the supported sources in the original source attribute.
            // Otherwise, we cannot guarantee that the source we are arriving at from deserialization is supported in the UI.
            PreviousSource.UpdateSupportedEnumValueInformationPairsAndValue(Source.SupportedEnumValueInformationPairs, Source.CurrentValue);
        }

        /// <summary>
        /// A sensor-type or source change, measured against the snapshots, triggers a device lookup
        /// and a rebuild of the function, source, terminal configuration, sensor configuration and
        /// coupling. Without a change, only the source list is revalidated.
        /// </summary>
        protected override void ConfigureChannel(IDriverOperations driverOperations, SourceSearchNotificationHandler handler, IUpdateInformation updateInformation)
        {
            bool sensorTypeChanged = SensorType.CurrentValue != PreviousSensorType.CurrentValue;
            bool sourceChanged = Source.CurrentValue != PreviousSource.CurrentValue;
            if (sensorTypeChanged || sourceChanged)
            {
                var deviceInformation = driverOperations.DeviceManager.GetDeviceInformationForSource(Source.CurrentValue);
                UpdateDevicePresence(deviceInformation.DevicePresence);
                UpdateActiveFunctionAttribute();
                // AllowAutomaticSourceSwitchWhenSourceUnsupported is false, so an automatic switch
                // is permitted only when the sensor type itself changed. Without a sensor-type
                // change, an unsupported source is not replaced automatically.
                UpdateSourceAttribute(sensorTypeChanged || AllowAutomaticSourceSwitchWhenSourceUnsupported, handler);
                // Rebuilds the list for the possibly new source and resets
                // DefaultTerminalConfiguration, so the next Query formats the Default label again.
                UpdateTerminalConfigurationAttribute();
                if (DevicePresence != DevicePresence.Missing)
                {
                    // Reset comes first, then the common capabilities, and the coupling reset runs
                    // last because GetDefaultCoupling reads ChannelParameters, which must already
                    // reflect the reset configuration.
                    ActiveSensorConfiguration.Reset(Source.CurrentValue);
                    ActiveSensorConfiguration.UpdateCommonSensorCapabilities(driverOperations, ChannelParameters, ActiveChannels);
                    ResetCouplingAttribute();
                }
                Logger.LogMeasurementType(SensorType.CurrentValue);
            }
            else
            {
                UpdateSourceAttribute(AllowAutomaticSourceSwitchWhenSourceUnsupported, handler);
            }

            // With a missing device, nothing is sent to the driver, and the display value and
            // driver attributes keep their state.
            if (DevicePresence == DevicePresence.Missing)
            {
                return;
            }

            UpdatePinoutHelpSourceForChannelSource(Source.CurrentValue);

            // Refreshed before Configure, because excitation settings can force AC, and
            // ChannelParameters must then carry the coerced coupling.
            UpdateCouplingAttribute();
            ActiveSensorConfiguration.Configure(driverOperations, ChannelParameters, ActiveChannels, updateInformation);

            // Clear the display value until the next sensor config query
            DisplayValue.MarkNotAvailable();

            // The regular driver attributes are configured after the sensor configuration, using a
            // fresh ChannelParameters.
            driverAttributes.Configure(driverOperations, ChannelParameters);
            UpdateVisibleDriverAttributes();
        }

        /// <summary>
        /// Sensor configurations are collected for every sensor type, not only the active one,
        /// followed by both driver-attribute collections and the visible-tag list.
        /// </summary>
        protected override IEnumerable<IAttribute> CollectSynchronizedHardwareChannelAttributes()
        {
            var attributes = new List<IAttribute>()
            {
                SensorType,
                PreviousSensorType,

                // Note: this attribute is not strictly synchronizeable because it is not controlled by this UI.
                DisplayValue,
                TerminalConfiguration,
                Coupling,

                // Note: This attribute is not strictly synchronizeable because it is UI generated
                // but we choose to export it for document free interchangeability purposes.
                ActiveFunction,
            };

            // Collect all of the possible subattributes for each sensor type and save them
            // as the union of each sensor.
            foreach (SensorConfiguration sensorConfiguration in ConfigurationForSensorType.Values)
            {
                attributes.AddRange(sensorConfiguration.CollectSynchronizedAttributes());
            }
            attributes.AddRange(driverAttributes.CollectSynchronizedAttributes());
            attributes.AddRange(delayedDriverAttributes.CollectSynchronizedAttributes());

            // Note: This attribute is not strictly synchronizeable because it is UI generated
            // but we choose to export it for document free interchangeability purposes.
            attributes.Add(VisibleDriverAttributes);

            return attributes;
        }

        protected override void ExchangeHardwareChannelConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The lexicon must be a ConfigurationLexicon; any other implementation makes this cast
            // throw InvalidCastException.
            ConfigurationLexicon configurationLexicon = (ConfigurationLexicon)lexicon;

            lexicon.ExchangeConfiguration(container, configurationLexicon.SensorType, SensorType, export);
            // ActiveSensorConfiguration is resolved at this call, after SensorType has been
            // exchanged, so it uses whatever value SensorType holds at that moment.
            lexicon.ExchangeConfiguration(container, configurationLexicon.SensorConfiguration, ActiveSensorConfiguration, export);
            lexicon.ExchangeConfiguration(container, configurationLexicon.TerminalConfiguration, TerminalConfiguration, export);
            lexicon.ExchangeConfiguration(container, configurationLexicon.Coupling, Coupling, export);
            driverAttributes.ExchangeConfiguration(lexicon, container, export);
            delayedDriverAttributes.ExchangeConfiguration(lexicon, container, export);
        }

        protected override IEnumerable<string> GetAvailableSources()
        {
            // Sources of missing devices are left out of the available list.
            return GetAvailableNonMissingSources();
        }

        /// <summary>
        /// The display value is always read-only, unbounded and in metric units built from the
        /// given units.
        /// </summary>
        private static IDoubleAttribute CreateDoubleAttribute(Units units, HelpSource helpSource, double value)
        {
            return AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.MarkOnValueChange, helpSource, UnitsFactory.CreateMetricUnits(units), double.NegativeInfinity, double.PositiveInfinity, value);
        }

        /// <summary>
        /// Mirrors the configuration pane for the table: the default group includes the display
        /// value, every group is filtered by ShowInTable, and there are no appearance or
        /// documentation groups.
        /// </summary>
        private IEnumerable<IViewModelAttribute> CreateTableViewModelAttributes(IInstrument instrument)
        {
            var tableViewModelAttributes = new List<IViewModelAttribute>();

            IGroupViewModelAttribute defaultGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Strings.Base, true, false, null, new HelpSource(this, "DefaultGroup"));
            defaultGroup.Children = CreateDefaultGroupViewModelAttributes(instrument, defaultGroup, true).Where(a => a.ShowInTable);
            tableViewModelAttributes.Add(defaultGroup);

            if (DevicePresence == DevicePresence.Missing)
            {
                return tableViewModelAttributes;
            }

            IGroupViewModelAttribute activeSensorConfigurationGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(ActiveSensorConfiguration.Label, false, false, null, new HelpSource(this, "ActiveSensorConfigurationGroup"));
            activeSensorConfigurationGroup.Children = ActiveSensorConfiguration.CreateViewModelAttributes(instrument, activeSensorConfigurationGroup).Where(a => a.ShowInTable);
            tableViewModelAttributes.Add(activeSensorConfigurationGroup);

            IGroupViewModelAttribute advancedGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Resources.Strings.Advanced, false, false, null, new HelpSource(this, "AdvanceGroup"));
            advancedGroup.Children = CreateAdvancedGroupViewModelAttributes(instrument, advancedGroup).Where(a => a.ShowInTable);
            tableViewModelAttributes.Add(advancedGroup);

            return tableViewModelAttributes;
        }

        /// <summary>
        /// Casts to CompositeDeviceCapabilities, which throws for any other implementation. A
        /// requested type that the preferred device lacks is replaced by that device's first
        /// supported type, and GetSensorTypeList then coerces against all supported types. For
        /// example, with preferred [A, B] and requested C, A is chosen and then kept if it is
        /// supported.
        /// </summary>
        private IEnumAttribute<SensorType> CreateSensorTypeAttribute(IDeviceCapabilities deviceCapabilities, SensorType requestedSensorType)
        {
            SensorType defaultSensorType;
            IList<SensorType> preferredDeviceSensorTypes = ((CompositeDeviceCapabilities)deviceCapabilities).SupportedSensorTypesOfPreferredDevice;
            SensorType coercedSensorType;
            if (preferredDeviceSensorTypes.Any() && !preferredDeviceSensorTypes.Contains(requestedSensorType))
            {
                coercedSensorType = preferredDeviceSensorTypes.First();
            }
            else
            {
                coercedSensorType = requestedSensorType;
            }
            IDictionary<SensorType, IEnumValueInformation> valueInformationPairs = GetSensorTypeList(deviceCapabilities, coercedSensorType, out defaultSensorType);
            return AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.MarkOnValueChange, new HelpSource(this, "AnalogInputType"), valueInformationPairs, defaultSensorType);
        }

        private void UpdateSensorTypeAttribute()
        {
            SensorType coercedValue;
            SensorType currentValue = SensorType.CurrentValue;
            // Refreshes which entries are enabled and passes the current value back unchanged to
            // the attribute.
            IDictionary<SensorType, IEnumValueInformation> valueInformationPairs = GetSensorTypeList(DeviceCapabilities, SensorType.CurrentValue, out coercedValue);
            SensorType.UpdateSupportedEnumValueInformationPairsAndValue(valueInformationPairs, currentValue);
        }

        private IEnumAttribute<string> CreateActiveFunctionAttribute()
        {
            // Mirrors SensorType as strings: each key is the enum's ToString, and it reuses the
            // same value information objects.
            var functionsDictionary = SensorType.SupportedEnumValueInformationPairs.ToDictionary(c => c.Key.ToString(), c => c.Value);
            return AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.MarkOnValueChange, new HelpSource(this, nameof(ActiveFunction)), functionsDictionary, SensorType.CurrentValue.ToString());
        }

        private void UpdateActiveFunctionAttribute()
        {
            var functionsDictionary = SensorType.SupportedEnumValueInformationPairs.ToDictionary(c => c.Key.ToString(), c => c.Value);
            ActiveFunction.UpdateSupportedEnumValueInformationPairsAndValue(functionsDictionary, SensorType.CurrentValue.ToString());
        }

        /// <summary>
        /// Lists every sensor type that has a configuration and marks an entry enabled only when
        /// the device supports it. The output is the desired type if it is supported or if nothing
        /// is listed, otherwise the first supported type. For example, supported [X, Y] with
        /// desired Z gives X, while an empty list gives Z with every entry disabled.
        /// </summary>
        private IDictionary<SensorType, IEnumValueInformation> GetSensorTypeList(IDeviceCapabilities deviceCapabilities, SensorType desiredSensorType, out SensorType coercedSensorType)
        {
            var supportedSensorTypes = deviceCapabilities.SupportedSensorTypes.ToList();
            if (!supportedSensorTypes.Any())
            {
                coercedSensorType = desiredSensorType;
            }
            else
            {
                coercedSensorType = supportedSensorTypes.Contains(desiredSensorType) ? desiredSensorType : supportedSensorTypes.First();
            }

            var sensorTypes = ConfigurationForSensorType.Select(c => SensorManager.Instance.GetUIInformation(c.Key)).ToList();
            // Sorting uses the default comparer of the UI-information type and sets the order in
            // which entries are added to the dictionary. Two entries with the same Function make
            // ToDictionary throw.
            sensorTypes.Sort();

            return sensorTypes.ToDictionary(c => c.Function, c => {
                var info = new EnumValueInformation(c)
                {
                    Enabled = supportedSensorTypes.Contains(c.Function)
                };
                return (IEnumValueInformation)info;
            });
        }

        /// <summary>
        /// Returns without change while the instrument runs, because UpdateData applies the units
        /// with each sample. When stopped, the existing metric value is re-expressed in the active
        /// configuration's units if they differ.
        /// </summary>
        private void UpdateDisplayValue(IInstrument instrument)
        {
            if (!instrument.IsStopped)
            {
                return;
            }

            IUnits units = UnitsFactory.CreateMetricUnits(ActiveSensorConfiguration.Units.CurrentValue);
            if (!DisplayValue.Units.Equals(units))
            {
                DisplayValue.UpdateRangeAndValue(DisplayValue.MetricValue, double.NegativeInfinity, double.PositiveInfinity, units);
            }
        }

        /// <summary>
        /// Name, an optional live value (table only, hidden from the pane), measurement type,
        /// channel, device model and accessory model, in that order.
        /// </summary>
        private IEnumerable<IViewModelAttribute> CreateDefaultGroupViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent, bool includeDisplayValue = false)
        {
            var defaultViewModelAttributes = new List<IViewModelAttribute>();

            IStringViewModelAttribute aliasViewModelAttribute = Alias.CreateStringViewModelAttribute(instrument, parent, Strings.Name, CanApplyAlias);
            aliasViewModelAttribute.ParticipatesInMultiselect = false;
            defaultViewModelAttributes.Add(aliasViewModelAttribute);

            if (includeDisplayValue)
            {
                UpdateDisplayValue(instrument);
                IDoubleViewModelAttribute displayValue = DisplayValue.CreateReadOnlyDoubleViewModelAttribute(instrument, parent, Strings.Value);
                displayValue.LiveUpdate = true;
                displayValue.ShowInConfigurationPane = false;
                defaultViewModelAttributes.Add(displayValue);
            }

            IEnumViewModelAttribute sensorTypeViewModelAttribute = SensorType.CreateEnumViewModelAttribute(instrument, parent, Resources.Strings.MeasurementType, EnumControlType.ComboBox);
            defaultViewModelAttributes.Add(sensorTypeViewModelAttribute);

            IEnumViewModelAttribute sourceViewModelAttribute = Source.CreateEnumViewModelAttribute(instrument, parent, Strings.Channel, EnumControlType.ComboBox);
            sourceViewModelAttribute.ParticipatesInMultiselect = false;
            defaultViewModelAttributes.Add(sourceViewModelAttribute);

            var deviceModelNameAttribute = DeviceModelName.CreateReadOnlyStringViewModelAttribute(instrument, parent, Strings.DeviceModelName);
            defaultViewModelAttributes.Add(deviceModelNameAttribute);

            var accessoryModelNameAttribute = AccessoryModelName.CreateReadOnlyStringViewModelAttribute(instrument, parent, Strings.AccessoryModelName);
            defaultViewModelAttributes.Add(accessoryModelNameAttribute);

            return defaultViewModelAttributes;
        }

        /// <summary>
        /// Coupling and terminal configuration come first, followed by the view models of the
        /// regular driver attributes and then those of the delayed ones.
        /// </summary>
        private IEnumerable<IViewModelAttribute> CreateAdvancedGroupViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            IEnumViewModelAttribute couplingViewModelAttribute = Coupling.CreateEnumViewModelAttribute(instrument, parent, Resources.Strings.Coupling, EnumControlType.ComboBox);
            IEnumViewModelAttribute terminalConfigurationViewModelAttribute = TerminalConfiguration.CreateEnumViewModelAttribute(instrument, parent, Resources.Strings.TerminalConfiguration, EnumControlType.ComboBox);

            var advancedAttributes = new List<IViewModelAttribute>()
            {
                couplingViewModelAttribute,
                terminalConfigurationViewModelAttribute,
            };

            advancedAttributes.AddRange(driverAttributes.CreateViewModelAttributes(instrument, parent));
            advancedAttributes.AddRange(delayedDriverAttributes.CreateViewModelAttributes(instrument, parent));

            return advancedAttributes;
        }

        private void UpdateTerminalConfigurationAttribute()
        {
            // Casts the source's capabilities to ISourceCapabilities; another type makes the cast
            // throw.
            IEnumerable<TerminalConfiguration> sourceSupportedTerminalConfigurations = ((ISourceCapabilities)DeviceCapabilities.CapabilitiesForSource(Source.CurrentValue)).SupportedTerminalConfigurations;
            TerminalConfiguration currentTerminalConfiguration = TerminalConfiguration.CurrentValue;
            var newSupportedEnumValuePairs = new Dictionary<TerminalConfiguration, string>()
            {
                { AnalogInput.TerminalConfiguration.Default, terminalConfigurationEnumValuePairs[AnalogInput.TerminalConfiguration.Default] },
            };

            // Assume the device order for source/range/terminal configurations
            // is from high to low leave the UI oriented to make
            // default terminal configuration or the highest common
            // denominator terminal configuration more available and understandable
            DefaultTerminalConfiguration = AnalogInput.TerminalConfiguration.Default;

            foreach (TerminalConfiguration supportedTerminalConfiguration in sourceSupportedTerminalConfigurations)
            {
                // Default is already present, so a source that lists Default, or lists any value
                // twice, makes Add throw ArgumentException.
                newSupportedEnumValuePairs.Add(supportedTerminalConfiguration, terminalConfigurationEnumValuePairs[supportedTerminalConfiguration]);
            }

            // Falls back to Default when the current value is not supported. For example,
            // Differential with a source supporting only Rse and Nrse becomes Default. The Default
            // label is also reset to its plain text here.
            if (!newSupportedEnumValuePairs.Keys.Contains(currentTerminalConfiguration))
            {
                currentTerminalConfiguration = AnalogInput.TerminalConfiguration.Default;
            }

            TerminalConfiguration.UpdateSupportedEnumValuePairsAndValue(newSupportedEnumValuePairs, currentTerminalConfiguration);
        }

        /// <summary>
        /// Refreshes the supported list first, then sets the configuration's default for the
        /// current parameters, which replaces whatever value UpdateCouplingAttribute left.
        /// </summary>
        private void ResetCouplingAttribute()
        {
            UpdateCouplingAttribute();
            Coupling defaultCoupling = ActiveSensorConfiguration.GetDefaultCoupling(ChannelParameters);
            Coupling.CurrentValue = defaultCoupling;
        }

        /// <summary>
        /// The supported couplings come from the active configuration. Only voltage configurations
        /// can disable couplings, and only when there is an excitation source and a nonzero
        /// excitation value. For example, no excitation source leaves every option enabled, while
        /// an excitation source with value 2.5 forces AC and disables every other option.
        /// </summary>
        private void UpdateCouplingAttribute()
        {
            IEnumerable<Coupling> supportedValues = ActiveSensorConfiguration.GetSupportedCouplings(ChannelParameters);

            // The as cast yields null for non-voltage configurations, so coupling is never
            // disabled for them.
            var sensorConfiguration = ActiveSensorConfiguration as Voltage.Internal.SensorConfiguration;
            bool couplingIsDisabled = false;
            if (sensorConfiguration != null)
            {
                var excitationSource = sensorConfiguration.ExcitationSource.CurrentValue;
                var excitationVoltage = sensorConfiguration.ExcitationValue.CurrentValue;

                // Uses exact comparison with 0.0; any nonzero excitation value counts.
                couplingIsDisabled = excitationSource != ExcitationSource.None && excitationVoltage != 0.0;

                if(couplingIsDisabled)
                {
                    // We can in this case but the drop down into AC as doing so is a no-op.
                    Coupling.CurrentValue = AnalogInput.Coupling.AC;
                }
            }

            var enumValueInformationPairs = new Dictionary<Coupling, IEnumValueInformation>();
            foreach (Coupling couplingOption in supportedValues)
            {
                enumValueInformationPairs.Add(couplingOption, new EnumValueInformation()
                {
                    ValueAsString = couplingEnumValuePairs[couplingOption],
                    Enabled = !couplingIsDisabled || couplingOption == AnalogInput.Coupling.AC,
                }
                );
            }

            // Only the list of options is replaced; the current value stays unless it was forced
            // to AC above.
            Coupling.UpdateSupportedEnumValueInformationPairs(enumValueInformationPairs);
        }

        /// <summary>
        /// Collects the tags of the available attributes, regular ones before delayed. Because this
        /// attribute is in the layout-change list, a different set of tags causes a new layout.
        /// </summary>
        private void UpdateVisibleDriverAttributes()
        {
            var driverAttributesAvailable = driverAttributes.CollectSynchronizedAttributes().Where(a => a.Available);
            var delayedDriverAttributesAvailable = delayedDriverAttributes.CollectSynchronizedAttributes().Where(a => a.Available);
            IEnumerable<IDriverAttribute> attributes = driverAttributesAvailable.Concat(delayedDriverAttributesAvailable);
            VisibleDriverAttributes.CurrentValue = attributes.Select(a => a.Tag).ToArray();
        }
    }
}
