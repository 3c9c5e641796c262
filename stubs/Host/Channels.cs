// Stand-in for the host application's framework (not the real framework): the channels of an
// instrument and the base class of hardware channels.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>What the host asks for when it adds a channel.</summary>
    public interface IChannelSpecification
    {
        string Function { get; }
        string Source { get; }
        string ProductIdentifier { get; }
        DeviceConnectionMode DeviceConnectionMode { get; }
        DevicePresence DevicePresence { get; }
    }

    public sealed class ChannelSpecification : IChannelSpecification
    {
        public ChannelSpecification(string source, string function = null)
        {
            Source = source;
            Function = function;
        }

        public string Function { get; }
        public string Source { get; }
        public string ProductIdentifier { get; set; }
        public DeviceConnectionMode DeviceConnectionMode { get; set; }
        public DevicePresence DevicePresence { get; set; }
    }

    public interface IChannel : IConfigurationExchange
    {
        string Name { get; }
        IStringAttribute Alias { get; }
        IBooleanAttribute Enabled { get; }
        IEnumAttribute<string> Source { get; }
        DevicePresence DevicePresence { get; }
        IChannel Duplicate(IChannelCollection channelCollection);
    }

    public interface IChannelCollection
    {
        IEnumerable<IChannel> Channels { get; }
    }

    public interface IChannelQueueManager
    {
    }

    public sealed class ChannelQueueManager : IChannelQueueManager
    {
    }

    /// <summary>A channel whose source lives on a device.</summary>
    public interface IHardwareChannel : IChannel, IDeviceDiscoveryObserver
    {
        string LatchedPreviousSource { get; }
        string LatchedCurrentSource { get; }
        bool IsSourceChangeLatched();
        void LatchSourceChange(string previousSource, string currentSource);
        void UnlatchSourceChange();
        void Configure(IDriverOperations driverOperations, IUpdateInformation updateInformation);
        IEnumerable<IAttribute> CollectSynchronizedAttributes();
        ISelectableItemViewModel CreateSelectableItemViewModel(IInstrument instrument);
    }

    public sealed class HardwareChannelConstructorParameters<TDeviceCapabilities>
    {
        public HardwareChannelConstructorParameters(string name, string alias, string source, int channelIndex, IChannelCollection channelCollection, INameValidator nameValidator,
            string productIdentifier, DeviceConnectionMode deviceConnectionMode, DevicePresence devicePresence, TDeviceCapabilities capabilities, ICeipLogger logger)
        {
            Name = name;
            Alias = alias;
            Source = source;
            ChannelIndex = channelIndex;
            ChannelCollection = channelCollection;
            NameValidator = nameValidator;
            ProductIdentifier = productIdentifier;
            DeviceConnectionMode = deviceConnectionMode;
            DevicePresence = devicePresence;
            Capabilities = capabilities;
            Logger = logger;
        }

        public string Name { get; }
        public string Alias { get; }
        public string Source { get; }
        public int ChannelIndex { get; }
        public IChannelCollection ChannelCollection { get; }
        public INameValidator NameValidator { get; }
        public string ProductIdentifier { get; }
        public DeviceConnectionMode DeviceConnectionMode { get; }
        public DevicePresence DevicePresence { get; }
        public TDeviceCapabilities Capabilities { get; }
        public ICeipLogger Logger { get; }
    }

    public delegate void SourceSearchNotificationHandler(string previousSource, string newSource);

    /// <summary>The base of a channel on a device: name, alias, enabled, source and plot settings.</summary>
    public abstract class HardwareChannel<TDriverOperations, TDeviceCapabilities> : IHardwareChannel
        where TDriverOperations : class, IDriverOperations
        where TDeviceCapabilities : class, IDeviceCapabilities
    {
        private string latchedPreviousSource;
        private string latchedCurrentSource;

        protected HardwareChannel(HardwareChannelConstructorParameters<TDeviceCapabilities> parameters)
        {
            Name = parameters.Name;
            ChannelCollection = parameters.ChannelCollection;
            DeviceCapabilities = parameters.Capabilities;
            DevicePresence = parameters.DevicePresence;
            Logger = parameters.Logger ?? new CeipLogger();
            Alias = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.MarkOnValueChange, new HelpSource(this, nameof(Alias)), parameters.Alias);
            Enabled = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.MarkOnValueChange, new HelpSource(this, nameof(Enabled)), true);
            PlotColor = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, nameof(PlotColor)), "#FF1F77B4");
            PlotThickness = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, nameof(PlotThickness)), UnitsFactory.CreateMetricUnits(Units.None), 1, 10, 1);
            PlotVisible = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, nameof(PlotVisible)), true);
            Description = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, nameof(Description)), string.Empty);
            DeviceModelName = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.None, new HelpSource(this, nameof(DeviceModelName)), parameters.ProductIdentifier ?? string.Empty);
            AccessoryModelName = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.None, new HelpSource(this, nameof(AccessoryModelName)), string.Empty);
        }

        protected HardwareChannel(HardwareChannel<TDriverOperations, TDeviceCapabilities> clone, IChannelCollection channelCollection)
        {
            Name = clone.Name;
            ChannelCollection = channelCollection;
            DeviceCapabilities = clone.DeviceCapabilities;
            DevicePresence = clone.DevicePresence;
            Logger = clone.Logger;
            Alias = clone.Alias.Duplicate();
            Enabled = clone.Enabled.Duplicate();
            PlotColor = clone.PlotColor.Duplicate();
            PlotThickness = clone.PlotThickness.Duplicate();
            PlotVisible = clone.PlotVisible.Duplicate();
            Description = clone.Description.Duplicate();
            DeviceModelName = clone.DeviceModelName.Duplicate();
            AccessoryModelName = clone.AccessoryModelName.Duplicate();
        }

        public string Name { get; }
        public IStringAttribute Alias { get; }
        public IBooleanAttribute Enabled { get; }
        public IStringAttribute PlotColor { get; }
        public IDoubleAttribute PlotThickness { get; }
        public IBooleanAttribute PlotVisible { get; }
        public IStringAttribute Description { get; }
        public IStringAttribute DeviceModelName { get; }
        public IStringAttribute AccessoryModelName { get; }
        public DevicePresence DevicePresence { get; private set; }
        public abstract IEnumAttribute<string> Source { get; protected set; }
        public abstract IEnumAttribute<string> ActiveFunction { get; protected set; }
        public IDeviceDiscoveryNotificationFilter NotificationFilter => DeviceDiscoveryNotificationFilter.AlwaysNotifyAlwaysClearAndUpdateThenResume;
        public string LatchedPreviousSource => latchedPreviousSource;
        public string LatchedCurrentSource => latchedCurrentSource;
        public string PinoutHelpSource { get; private set; }

        protected TDeviceCapabilities DeviceCapabilities { get; }
        protected ICeipLogger Logger { get; }
        protected IChannelCollection ChannelCollection { get; }

        /// <summary>The enabled channels of the instrument this channel belongs to.</summary>
        protected IEnumerable<IChannel> ActiveChannels => (ChannelCollection?.Channels ?? new IChannel[] { this }).Where(c => c.Enabled.CurrentValue).ToList();

        /// <summary>Whether the alias may be applied: not empty and not another channel's.</summary>
        protected Func<string, bool> CanApplyAlias => alias => !string.IsNullOrWhiteSpace(alias)
            && !(ChannelCollection?.Channels ?? Enumerable.Empty<IChannel>()).Any(c => !ReferenceEquals(c, this) && c.Alias.CurrentValue == alias);

        protected abstract Predicate<string> ShouldConsiderSource { get; }
        protected abstract bool PreventRenamesWhenPidsAreDifferent { get; }
        protected abstract bool UpdateSourceDropDownOnForceRename { get; }
        protected abstract bool AllowAutomaticSourceSwitchWhenSourceUnsupported { get; }

        public abstract IEnumerable<IViewModelAttribute> CreateConfigurationPaneViewModelAttributes(IInstrument instrument);
        public abstract ISelectableItemViewModel CreateSelectableItemViewModel(IInstrument instrument);
        public abstract ITableRowViewModel CreateTableRowViewModel(IInstrument instrument);
        public abstract IEnumerable<IAttribute> GetChannelAttributesCausingLayoutChange();
        public abstract IAttribute GetGroupByAttributeForTable();
        public abstract IChannel Duplicate(IChannelCollection channelCollection);
        public abstract Controls.Range<double> CreateRange(double minimum, double maximum);
        protected abstract IEnumerable<string> GetSupportedSources();
        protected abstract IEnumerable<string> GetAvailableSources();
        protected abstract void OnDiscoveredChannelsChanged();
        protected abstract void ConfigureChannel(TDriverOperations driverOperations, SourceSearchNotificationHandler handler, IUpdateInformation updateInformation);
        protected abstract IEnumerable<IAttribute> CollectSynchronizedHardwareChannelAttributes();
        protected abstract void ExchangeHardwareChannelConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);

        public bool IsSourceChangeLatched() => latchedPreviousSource != latchedCurrentSource;

        public void LatchSourceChange(string previousSource, string currentSource)
        {
            latchedPreviousSource = previousSource;
            latchedCurrentSource = currentSource;
        }

        public void UnlatchSourceChange() => latchedPreviousSource = latchedCurrentSource;

        public void Configure(IDriverOperations driverOperations, IUpdateInformation updateInformation)
            => ConfigureChannel((TDriverOperations)driverOperations, (previous, next) => { }, updateInformation);

        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
            => new IAttribute[] { Alias, Enabled, Source, PlotColor, PlotThickness, PlotVisible, Description }.Concat(CollectSynchronizedHardwareChannelAttributes()).ToList();

        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            lexicon.ExchangeConfiguration(container, "Name", Alias, export);
            lexicon.ExchangeConfiguration(container, "Enabled", Enabled, export);
            lexicon.ExchangeConfiguration(container, "Source", Source, export);
            lexicon.ExchangeConfiguration(container, "Plot Color", PlotColor, export);
            ExchangeHardwareChannelConfiguration(lexicon, container, export);
        }

        /// <summary>Creates the source attribute over the supported sources.</summary>
        protected IEnumAttribute<string> CreateSourceAttribute(string source, UpdateBehavior updateBehavior)
            => AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, updateBehavior, new HelpSource(this, "Source"), new Dictionary<string, string> { { source ?? string.Empty, source ?? string.Empty } }, source ?? string.Empty);

        /// <summary>Offers the supported sources; an unsupported source stays, shown disabled.</summary>
        protected void UpdateSourceAttribute() => UpdateSourceAttribute(false, null);

        /// <summary>
        /// Offers the supported sources; when the current one is unsupported and switching is allowed,
        /// moves to the first available one and tells the handler.
        /// </summary>
        protected void UpdateSourceAttribute(bool allowAutomaticSourceSwitch, SourceSearchNotificationHandler handler)
        {
            var supported = GetSupportedSources().ToList();
            var current = Source.CurrentValue;
            var pairs = supported.ToDictionary(s => s, s => (IEnumValueInformation)new EnumValueInformation { ValueAsString = s });
            if (!supported.Contains(current))
            {
                var available = GetAvailableSources().Where(s => supported.Contains(s)).ToList();
                if (allowAutomaticSourceSwitch && available.Any())
                {
                    handler?.Invoke(current, available.First());
                    current = available.First();
                }
                else if (current != null)
                {
                    pairs[current] = new EnumValueInformation { ValueAsString = current, Enabled = false };
                }
            }

            Source.UpdateSupportedEnumValueInformationPairsAndValue(pairs, current);
        }

        protected void UpdateDevicePresence(DevicePresence devicePresence) => DevicePresence = devicePresence;

        protected void UpdatePinoutHelpSourceForChannelSource(string source) => PinoutHelpSource = source;

        /// <summary>The sources of the devices that are present.</summary>
        protected IEnumerable<string> GetAvailableNonMissingSources() => DeviceCapabilities?.Sources ?? Enumerable.Empty<string>();

        protected IEnumerable<IViewModelAttribute> CreateAppearanceGroupViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
            => new IViewModelAttribute[] { PlotColor.CreateStringViewModelAttribute(instrument, parent, "Color"), PlotVisible.CreateBooleanViewModelAttribute(instrument, parent, "Visible") };

        protected IEnumerable<IViewModelAttribute> CreateDocumentationGroupViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
            => new IViewModelAttribute[] { Description.CreateStringViewModelAttribute(instrument, parent, "Description") };

        public void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation addedDeviceInformation) => OnDeviceChange(deviceManager);
        public void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation) => OnDeviceChange(deviceManager);
        public void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation, string oldName, string newName) => OnDeviceChange(deviceManager);
        public void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation) => OnDeviceChange(deviceManager);

        private void OnDeviceChange(IDeviceManager deviceManager)
        {
            var device = deviceManager.GetDeviceInformationForSource(Source.CurrentValue);
            DevicePresence = device?.DevicePresence ?? DevicePresence.Missing;
            if (ShouldConsiderSource(Source.CurrentValue))
            {
                UpdateSourceAttribute();
                OnDiscoveredChannelsChanged();
            }
        }
    }
}
