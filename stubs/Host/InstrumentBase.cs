// Stand-in for the host application's framework (not the real framework): the base classes an
// instrument plug-in derives from. They call the plug-in's overrides the way a host would.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    public interface IInstrumentOperations<TMemento, TDriverOperations>
    {
        TDriverOperations DriverOperations { get; }
        IDataStore DataStore { get; set; }
        bool Validated { get; }
        bool ShouldClearConfiguration(IUpdateInformation updateInformation);
        IDisposable EnterBatchScope(TMemento memento);
        void UpdateConfiguration(TMemento memento, IUpdateInformation updateInformation);
        void QueryConfiguration(TMemento memento);
        void UpdateImmediateAttributes(TMemento memento, IEnumerable<IAttribute> changedImmediateDriverAttributes);
        void Start(TMemento memento);
        void Stop(TMemento memento);
    }

    public interface IPollingInstrumentOperations<TMemento, TDriverOperations> : IInstrumentOperations<TMemento, TDriverOperations>
    {
        double GetPollInterval(TMemento memento);
    }

    public interface ITriggeredInstrumentOperations<TMemento, TDriverOperations> : IInstrumentOperations<TMemento, TDriverOperations>
    {
        void Execute(TMemento memento);
        void Cancel();
    }

    /// <summary>An instrument's state: its channels and settings.</summary>
    public abstract class BaseInstrumentMemento : IChannelCollection
    {
        private readonly List<IChannel> channels = new List<IChannel>();

        protected BaseInstrumentMemento(string name, MonitorMode monitorMode, IChannelQueueManager channelQueueManager, DisplaySettings displaySettings,
            IDriverAttributeFactory driverAttributeFactory, INameValidator nameValidator, ICeipLogger logger)
        {
            Name = name;
            MonitorMode = monitorMode;
            ChannelQueueManager = channelQueueManager;
            DisplaySettings = displaySettings;
            DriverAttributeFactory = driverAttributeFactory;
            NameValidator = nameValidator;
            Logger = logger;
        }

        public string Name { get; }
        public MonitorMode MonitorMode { get; }
        public DisplaySettings DisplaySettings { get; }
        public IEnumerable<object> AttributeSources => channels;
        public IEnumerable<IHardwareChannel> HardwareChannels => channels.OfType<IHardwareChannel>();
        IEnumerable<IChannel> IChannelCollection.Channels => channels;
        public IDeviceDiscoveryNotificationFilter NotificationFilter => FilterForDeviceEvents;

        public abstract bool CanAddChannel { get; }
        public abstract bool CanRemoveChannel { get; }
        public abstract bool CanEnableDisableChannel { get; }
        public abstract string ChannelType { get; }
        public abstract int PreferredNumberOfChannels { get; }

        protected IChannelQueueManager ChannelQueueManager { get; }
        protected IDriverAttributeFactory DriverAttributeFactory { get; }
        protected INameValidator NameValidator { get; }
        protected ICeipLogger Logger { get; }
        protected abstract IDeviceDiscoveryNotificationFilter FilterForDeviceEvents { get; }
        protected abstract string ChannelNameFormat { get; }
        protected abstract string ChannelAliasFormat { get; }
        protected abstract IEnumerable<IDeviceDiscoveryObserver> DeviceDiscoveryObservers { get; }

        public abstract void OnChannelsAdded(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation);
        public abstract void OnChannelsRemoved(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation);
        protected abstract IEnumerable<IViewModelAttribute> CreateMementoConfigurationPaneViewModelAttributesForDocument(IInstrument instrument);
        protected abstract void ExchangeMementoConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);
        protected abstract IEnumerable<IAttribute> CollectSynchronizedAttributes();
        protected abstract IChannel CreateChannel(string name, string alias, int channelIndex, IChannelCollection channelCollection, IChannelSpecification specification);
        protected abstract void UpdateAttributeAccessInternal(bool initialize);

        /// <summary>Adds a channel as the host does, named by the memento's formats, past the names and aliases in use.</summary>
        public IChannel AddChannel(IChannelSpecification specification, IDeviceManager deviceManager)
        {
            int index = channels.Count;
            while (channels.Any(c => c.Name == string.Format(ChannelNameFormat, index) || c.Alias.CurrentValue == string.Format(ChannelAliasFormat, index)))
                ++index;
            var channel = CreateChannel(string.Format(ChannelNameFormat, index), string.Format(ChannelAliasFormat, index), index, this, specification);
            channels.Add(channel);
            OnChannelsAdded(new[] { channel }, new DeviceListInformation(deviceManager.Devices));
            return channel;
        }

        public void RemoveChannel(IChannel channel, IDeviceManager deviceManager)
        {
            channels.Remove(channel);
            OnChannelsRemoved(new[] { channel }, new DeviceListInformation(deviceManager.Devices));
        }

        public IEnumerable<IViewModelAttribute> CreateConfigurationPaneViewModelAttributesForDocument(IInstrument instrument) => CreateMementoConfigurationPaneViewModelAttributesForDocument(instrument);

        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export) => ExchangeMementoConfiguration(lexicon, container, export);

        /// <summary>Marks each channel present or missing by whether its device is in the list.</summary>
        protected void UpdateDevicePresenceForChannels(DeviceListInformation deviceListInformation)
        {
            foreach (var observer in HardwareChannels)
                observer.OnUpdateDevice(new DeviceManager(deviceListInformation.Devices.ToArray()), null);
        }

        protected bool IsDeviceNamePresentInChannelCollection(IEnumerable<string> deviceNames)
            => HardwareChannels.Any(c => deviceNames.Any(name => c.Source.CurrentValue != null && c.Source.CurrentValue.StartsWith(name + "/", StringComparison.Ordinal)));
    }

    /// <summary>The operations on an instrument's driver.</summary>
    public abstract class BaseInstrumentOperations<TMemento, TDriverOperations> : IInstrumentOperations<TMemento, TDriverOperations>
        where TMemento : BaseInstrumentMemento
        where TDriverOperations : class, IDriverOperations
    {
        protected BaseInstrumentOperations(IDriverFactory driverFactory, TDriverOperations driverOperations, IInstrumentNotificationCollection notificationCollection)
        {
            DriverFactory = driverFactory;
            DriverOperations = driverOperations;
            NotificationCollection = notificationCollection;
        }

        public TDriverOperations DriverOperations { get; }
        public abstract IDataStore DataStore { get; set; }
        public bool Validated { get; protected set; }
        protected IDriverFactory DriverFactory { get; }
        protected IInstrumentNotificationCollection NotificationCollection { get; }

        public abstract void UpdateConfiguration(TMemento memento, IUpdateInformation updateInformation);
        public abstract void QueryConfiguration(TMemento memento);
        public virtual void UpdateImmediateAttributes(TMemento memento, IEnumerable<IAttribute> changedImmediateDriverAttributes) { }
        public virtual bool ShouldClearConfiguration(IUpdateInformation updateInformation) => false;
        public virtual IDisposable EnterBatchScope(TMemento memento) => null;

        /// <summary>Configures the driver from the memento; a configuration that succeeds is validated.</summary>
        public void Configure(TMemento memento, IUpdateInformation updateInformation)
        {
            if (ShouldClearConfiguration(updateInformation))
                DriverOperations.ClearConfiguration();
            Validated = false;
            using (EnterBatchScope(memento))
                UpdateConfiguration(memento, updateInformation);
            Validated = true;
            QueryConfiguration(memento);
        }

        public virtual void Start(TMemento memento) => DriverOperations.Start();
        public virtual void Stop(TMemento memento) => DriverOperations.Stop();

        protected IEnumerable<IChannel> GetEnabledAndPresentChannelsFromMemento(TMemento memento)
            => memento.HardwareChannels.Where(c => c.Enabled.CurrentValue && c.DevicePresence == DevicePresence.Present).ToList();

        /// <summary>The channels to configure, enabled or not: the driver is told which are enabled.</summary>
        protected IEnumerable<TChannel> DetermineChannelsToConfigure<TChannel, TDeviceCapabilities>(TMemento memento, IUpdateInformation updateInformation)
            where TChannel : class, IHardwareChannel
            => memento.HardwareChannels.OfType<TChannel>().ToList();

        protected AnalogWaveform<double> CreateAnalogWaveform(PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval, double[] values, string channelName, IUnits units)
            => new AnalogWaveform<double>(channelName, startTime, sampleInterval, values, units);
    }

    public static class InstrumentMementoUtility
    {
        /// <summary>Throws when a channel's device is missing.</summary>
        public static void ThrowIfAnyChannelsAreMissing(BaseInstrumentMemento memento)
        {
            var missing = memento.HardwareChannels.Where(c => c.DevicePresence == DevicePresence.Missing).Select(c => c.Alias.CurrentValue).ToList();
            if (missing.Any())
                throw new InstrumentFrameworkException(string.Format(Resources.Strings.ChannelsMissingError, string.Join(", ", missing)));
        }

        /// <summary>Runs the action on every item, then throws the first exception any of them threw.</summary>
        public static void ForeachWithDeferredThrow<T>(IEnumerable<T> items, Action<T> action)
        {
            Exception first = null;
            foreach (var item in items)
            {
                try
                {
                    action(item);
                }
                catch (Exception exception)
                {
                    first = first ?? exception;
                }
            }

            if (first != null)
                throw first;
        }

        /// <summary>Hides the graph while no channel is enabled.</summary>
        public static void UpdateHideGraph(BaseInstrumentMemento memento)
            => memento.DisplaySettings.HideGraph.CurrentValue = !memento.HardwareChannels.Any(c => c.Enabled.CurrentValue);
    }

    /// <summary>
    /// The instrument: creates the driver operations from the driver factory it is given, then the
    /// operations, lexicon and memento through the Create… overrides.
    /// </summary>
    public abstract class BaseInstrument<TMemento, TDriverOperations, TDeviceCapabilities> : IInstrument, IDataRecorder
        where TMemento : BaseInstrumentMemento
        where TDriverOperations : class, IDriverOperations
        where TDeviceCapabilities : class, IDeviceCapabilities
    {
        private readonly List<IChannel> removedChannels = new List<IChannel>();
        private bool running;

        protected BaseInstrument(InstrumentConstructorParameters parameters)
        {
            DriverFactory = parameters.DriverFactory;
            DeviceManager = parameters.DeviceManager;
            NotificationCollection = parameters.NotificationCollection;
            Logger = parameters.Logger;
            var driverOperations = (TDriverOperations)DriverFactory.CreateDriverOperations(DeviceManager);
            InstrumentOperations = CreateInstrumentOperations(DriverFactory, driverOperations, NotificationCollection);
            InstrumentOperations.DataStore = new DataStore();
            Lexicon = CreateConfigurationLexicon();
            Memento = CreateInstrumentMemento(DeviceManager, new ChannelQueueManager(), DriverFactory.CreateDriverAttributeFactory());
            RunModeInformation = CreateRunModeInformation();
        }

        public TMemento Memento { get; }
        BaseInstrumentMemento IInstrument.Memento => Memento;
        public IConfigurationLexicon Lexicon { get; }
        public IDataStore DataStore => InstrumentOperations.DataStore;
        public bool IsStopped => !running;
        public IRunModeInformation RunModeInformation { get; }

        public abstract bool SupportsRecording { get; }
        public abstract bool CanRecord { get; }
        public abstract bool CanCapture { get; }
        public abstract double Throughput { get; }
        public abstract IEnumerable<IDataInformation> DataNamesAndTypes { get; }
        public abstract IDataRecorderObserver RecorderObserver { get; set; }
        public abstract bool SupportsMultipleChannels { get; }
        public abstract bool ShowTargetSelector { get; }
        public abstract ViewType SupportedViewTypes { get; }
        public abstract bool SupportsSavingRunState { get; }
        public abstract StartupBehavior StartupBehavior { get; }
        public abstract bool SupportsExportConfigurationFile { get; }
        public abstract UpdateBehavior HardwareChangeUpdateBehavior { get; }

        protected IDriverFactory DriverFactory { get; }
        protected IDeviceManager DeviceManager { get; }
        protected IInstrumentNotificationCollection NotificationCollection { get; }
        protected ICeipLogger Logger { get; }
        protected IInstrumentOperations<TMemento, TDriverOperations> InstrumentOperations { get; }
        protected abstract bool RemoveDeviceListInformationOnlyIfNotReferenced { get; }
        protected abstract int DefaultNumberOfChannelsToAdd { get; }
        protected abstract IDeviceDiscoveryNotificationFilter FilterForDeviceEvents { get; }

        public abstract IInstrumentViewModel CreateInstrumentViewModel(Composition.ICompositionHost host);
        public abstract void RemoveDevices(IEnumerable<DeviceIdentificationInformation> devicesToRemove);
        public abstract IEnumerable<IAttributeSourceManager> CreateAttributeSourceManagersForInstruments();
        public abstract void OnNotifyUpdateConfiguration();
        protected abstract IRunModeInformation CreateRunModeInformation();
        protected abstract TMemento CreateInstrumentMemento(IDeviceManager deviceManager, IChannelQueueManager channelQueueManager, IDriverAttributeFactory driverAttributeFactory);
        protected abstract IInstrumentOperations<TMemento, TDriverOperations> CreateInstrumentOperations(IDriverFactory driverFactory, TDriverOperations driverOperations, IInstrumentNotificationCollection notificationCollection);
        protected abstract IConfigurationLexicon CreateConfigurationLexicon();
        protected abstract bool TryGetCustomInstrumentErrorStrategy(Exception e, out IInstrumentErrorStrategy errorStrategy);
        protected abstract string GetDefaultFunctionForDevice(IDeviceCapabilities deviceCapabilities);
        protected abstract IDeviceInformation GetDefaultDevice(IDeviceManager deviceManager);
        protected abstract IExceptionTranslator GetCustomExceptionTranslator();

        /// <summary>Adds a channel; with no source given, the default device's first source.</summary>
        public IChannel AddChannel(IChannelSpecification specification)
        {
            if (specification.Source == null)
            {
                var device = GetDefaultDevice(DeviceManager);
                var source = device.DeviceCapabilities.Sources.Skip(Memento.HardwareChannels.Count()).FirstOrDefault() ?? device.DeviceCapabilities.Sources.First();
                specification = new ChannelSpecification(source, specification.Function ?? GetDefaultFunctionForDevice(device.DeviceCapabilities)) { ProductIdentifier = device.ProductIdentifier };
            }

            return Memento.AddChannel(specification, DeviceManager);
        }

        public void RemoveChannel(IChannel channel)
        {
            Memento.RemoveChannel(channel, DeviceManager);
            removedChannels.Add(channel);
        }

        /// <summary>Applies the configuration and the immediate attributes to the driver, then tells the instrument.</summary>
        public void UpdateConfiguration() => UpdateConfiguration(UpdateBehavior.None);

        public void UpdateConfiguration(UpdateBehavior flags)
        {
            var updateInformation = new UpdateInformation { RemovedChannels = removedChannels.ToList(), UpdateBehaviorFlags = flags };
            removedChannels.Clear();
            if (InstrumentOperations is BaseInstrumentOperations<TMemento, TDriverOperations> operations)
                operations.Configure(Memento, updateInformation);
            else
                InstrumentOperations.UpdateConfiguration(Memento, updateInformation);
            InstrumentOperations.UpdateImmediateAttributes(Memento, Enumerable.Empty<IAttribute>());
            OnNotifyUpdateConfiguration();
        }

        public void Start()
        {
            InstrumentOperations.Start(Memento);
            running = true;
        }

        /// <summary>Reads once; stops when the run mode says the acquisition has finished.</summary>
        public void Execute()
        {
            ((ITriggeredInstrumentOperations<TMemento, TDriverOperations>)InstrumentOperations).Execute(Memento);
            if (RunModeInformation != null && RunModeInformation.ShouldStop(this))
                Stop();
        }

        public void Stop()
        {
            InstrumentOperations.Stop(Memento);
            running = false;
        }

        public JObject ExportConfiguration()
        {
            var container = new JObject();
            Memento.ExchangeConfiguration(Lexicon, container, true);
            return container;
        }

        /// <summary>Loads a configuration: first adds the channels the file has beyond the instrument's, with their functions.</summary>
        public void ImportConfiguration(JObject configuration)
        {
            if (configuration[Lexicon.Channels] is JArray channels)
            {
                foreach (var channel in channels.Skip(Memento.HardwareChannels.Count()).OfType<JObject>())
                    AddChannel(new ChannelSpecification(channel["Source"]?.ToString(), Lexicon.GetFunction(channel)));
            }

            Memento.ExchangeConfiguration(Lexicon, configuration, false);
        }

        /// <summary>Takes the sources the driver latched during configuration into the channels.</summary>
        protected void SynchronizeLatchedSourcesFromDriverToModel()
        {
        }

        /// <summary>Moves a channel's device entry from its previous source's device to its current one.</summary>
        protected void UpdateDeviceListForSourceChange(string previousSource, string currentSource)
        {
            DeviceListSources.Remove(previousSource ?? string.Empty);
            DeviceListSources.Add(currentSource ?? string.Empty);
        }

        /// <summary>The sources whose devices the instrument lists.</summary>
        public ISet<string> DeviceListSources { get; } = new HashSet<string>();
    }

    /// <summary>Stops an instrument when a finite acquisition has finished.</summary>
    public sealed class RunModeInformation : IRunModeInformation
    {
        private readonly IStopStrategy stopStrategy;

        public RunModeInformation(IStopStrategy stopStrategy) => this.stopStrategy = stopStrategy;

        public bool ShouldStop(IInstrument instrument) => stopStrategy.ShouldStop();
    }

    public interface IStopStrategy
    {
        bool ShouldStop();
    }

    public sealed class StopForFinishedFiniteAcquisitionStrategy : IStopStrategy
    {
        private readonly Timing.TimingConfiguration timing;
        private readonly Timing.IDriverOperations driverOperations;

        public StopForFinishedFiniteAcquisitionStrategy(Timing.TimingConfiguration timing, Timing.IDriverOperations driverOperations)
        {
            this.timing = timing;
            this.driverOperations = driverOperations;
        }

        public bool ShouldStop() => timing.TimingMode.CurrentValue == Timing.TimingMode.NSamples && driverOperations.IsDone;
    }

    public class InstrumentFrameworkException : Exception
    {
        public InstrumentFrameworkException(string message) : base(message) { }
    }
}
