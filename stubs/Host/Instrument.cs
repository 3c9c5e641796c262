// Stand-in for the host application's framework (not the real framework): the instrument's factory,
// interfaces and parameters, its display settings, data store and driver attributes.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    [Flags]
    public enum ViewType { None = 0, List = 1, Graph = 2, Advanced = 4, Table = 8 }

    public enum StartupBehavior { UseExisting, CreateNew }

    public enum MonitorMode { None, MeasurementCommands }

    public enum InstrumentPanelsPresentation { Default, Tabs }

    /// <summary>Exports an instrument factory to the host under the instrument's name.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ExportInstrumentFactoryAttribute : ExportAttribute
    {
        public ExportInstrumentFactoryAttribute(string instrumentName) : base(typeof(IInstrumentFactory)) => InstrumentName = instrumentName;
        public string InstrumentName { get; }
    }

    /// <summary>The plug-in's version, as the host shows it.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class PluginVersionAttribute : Attribute
    {
        public PluginVersionAttribute(string version) => Version = version;
        public string Version { get; }
        public string FileVersion { get; set; }
    }

    public interface IInstrumentFactory
    {
        string Name { get; }
        string Description { get; }
        string SignalType { get; }
        bool HasInputChannels { get; }
        bool HasOutputChannels { get; }
        double Weight { get; }
        IEnumerable<InstrumentPanelsPresentation> SupportedPanelsPresentations { get; }
        bool SupportsChannelExpansion { get; }
        bool EnableUsageLogger { get; }
        IInstrument CreateInstrument(InstrumentConstructorParameters parameters);
    }

    /// <summary>What the host hands to a new instrument.</summary>
    public sealed class InstrumentConstructorParameters
    {
        public InstrumentConstructorParameters(IDriverFactory driverFactory, IDeviceManager deviceManager)
        {
            DriverFactory = driverFactory;
            DeviceManager = deviceManager;
        }

        public IDriverFactory DriverFactory { get; }
        public IDeviceManager DeviceManager { get; }
        public IInstrumentNotificationCollection NotificationCollection { get; set; } = new InstrumentNotificationCollection();
        public ICeipLogger Logger { get; set; } = new CeipLogger();
    }

    public interface IInstrument
    {
        BaseInstrumentMemento Memento { get; }
        IConfigurationLexicon Lexicon { get; }
        bool IsStopped { get; }
        bool CanCapture { get; }
        double Throughput { get; }
        IEnumerable<IDataInformation> DataNamesAndTypes { get; }
        IDataStore DataStore { get; }
        IChannel AddChannel(IChannelSpecification specification);
        void UpdateConfiguration();
        void Start();
        void Execute();
        void Stop();
        JObject ExportConfiguration();
        void ImportConfiguration(JObject configuration);
    }

    public interface IInstrumentNotificationCollection
    {
        bool CanRecord { get; }
    }

    public sealed class InstrumentNotificationCollection : IInstrumentNotificationCollection
    {
        public bool CanRecord => true;
    }

    /// <summary>The usage logger; it does nothing.</summary>
    public interface ICeipLogger
    {
        void LogMeasurementType(object measurementType);
    }

    public sealed class CeipLogger : ICeipLogger
    {
        public void LogMeasurementType(object measurementType)
        {
        }
    }

    public interface IExceptionTranslator
    {
        Exception Translate(Exception exception);
    }

    public interface IInstrumentErrorStrategy
    {
        void Handle(Exception exception);
    }

    public interface IAttributeSourceManager
    {
    }

    public interface IRunModeInformation
    {
        bool ShouldStop(IInstrument instrument);
    }

    /// <summary>What changed since the last configuration.</summary>
    public interface IUpdateInformation
    {
        IEnumerable<IChannel> AddedChannels { get; }
        IEnumerable<IChannel> RemovedChannels { get; }
        IEnumerable<IAttribute> ChangedAttributes { get; }
        UpdateBehavior UpdateBehaviorFlags { get; }
    }

    public sealed class UpdateInformation : IUpdateInformation
    {
        public IEnumerable<IChannel> AddedChannels { get; set; } = Enumerable.Empty<IChannel>();
        public IEnumerable<IChannel> RemovedChannels { get; set; } = Enumerable.Empty<IChannel>();
        public IEnumerable<IAttribute> ChangedAttributes { get; set; } = Enumerable.Empty<IAttribute>();
        public UpdateBehavior UpdateBehaviorFlags { get; set; }
    }

    /// <summary>The graph and history settings of an instrument.</summary>
    public sealed class DisplaySettings
    {
        public DisplaySettings(IInstrumentNotificationCollection notificationCollection)
        {
            HideGraph = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, nameof(HideGraph)), false);
            HistoryLength = AttributeFactory.CreateDoubleAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, nameof(HistoryLength)), UnitsFactory.CreateMetricUnits(Units.Samples), 0);
        }

        public IBooleanAttribute HideGraph { get; }

        /// <summary>Samples of history that ten seconds of acquisition keep.</summary>
        public IDoubleAttribute HistoryLength { get; }

        public IEnumerable<IAttribute> GetAttributesCausingLayoutChange() => new IAttribute[] { HideGraph };

        public void UpdateHistoryAttributes(Timing.TimingConfiguration timing, double throughput) => HistoryLength.CurrentValue = timing.SampleRate.CurrentValue * 10;
    }

    public interface IDataInformation
    {
        string Name { get; }
        Type DataType { get; }
    }

    public sealed class DataInformation : IDataInformation
    {
        public DataInformation(string name, Type dataType)
        {
            Name = name;
            DataType = dataType;
        }

        public string Name { get; }
        public Type DataType { get; }
    }

    public interface IData
    {
        string Name { get; }
        AnalogWaveform<double> Waveform { get; }
    }

    public interface IDataStore
    {
        bool CanCapture { get; }
        void AppendData(AnalogWaveform<double>[] waveforms);
        IEnumerable<IData> GetDataItems();
    }

    /// <summary>Keeps the latest waveform of each channel.</summary>
    public sealed class DataStore : IDataStore
    {
        private sealed class Data : IData
        {
            public string Name { get; set; }
            public AnalogWaveform<double> Waveform { get; set; }
        }

        private readonly Dictionary<string, Data> items = new Dictionary<string, Data>();

        public bool CanCapture => items.Any();

        public void AppendData(AnalogWaveform<double>[] waveforms)
        {
            foreach (var waveform in waveforms.Where(w => w != null))
                items[waveform.ChannelName] = new Data { Name = waveform.ChannelName, Waveform = waveform };
        }

        public IEnumerable<IData> GetDataItems() => items.Values.ToList();
    }

    public interface IDataRecorder
    {
        IDataRecorderObserver RecorderObserver { get; set; }
        bool CanRecord { get; }
        bool CanCapture { get; }
    }

    public interface IDataRecorderObserver
    {
        void OnNewData(IDataRecorder recorder, string[] channelNames, AnalogWaveform<double>[] waveforms, IInstrumentNotificationCollection notificationCollection);
    }

    /// <summary>Driver attributes beyond the plug-in's own: each configures and queries itself.</summary>
    public interface IDriverAttribute : IAttribute, IConfigurationExchange
    {
        string Tag { get; }
        void Configure(IDriverOperations driverOperations, IChannelParameters channelParameters);
        void Query(IDriverOperations driverOperations, IChannelParameters channelParameters);
        IViewModelAttribute CreateViewModelAttribute(IInstrument instrument, IGroupViewModelAttribute parent);
        IDriverAttribute Duplicate();
    }

    public interface IDriverAttributeFactory
    {
        IEnumerable<IDriverAttribute> CreateDriverChannelAttributes();
        IEnumerable<IDriverAttribute> CreateDelayedDriverChannelAttributes();
    }

    /// <summary>A driver with no attributes beyond the plug-in's own.</summary>
    public sealed class DriverAttributeFactory : IDriverAttributeFactory
    {
        public IEnumerable<IDriverAttribute> CreateDriverChannelAttributes() => Enumerable.Empty<IDriverAttribute>();
        public IEnumerable<IDriverAttribute> CreateDelayedDriverChannelAttributes() => Enumerable.Empty<IDriverAttribute>();
    }

    public interface IDriverAttributeCollection
    {
        IDriverAttributeCollection Duplicate();
        void Configure(IDriverOperations driverOperations, IChannelParameters channelParameters);
        void Query(IDriverOperations driverOperations, IChannelParameters channelParameters);
        IEnumerable<IDriverAttribute> CollectSynchronizedAttributes();
        IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent);
        void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);
    }

    public sealed class DriverAttributeCollection : IDriverAttributeCollection
    {
        private readonly List<IDriverAttribute> attributes;

        public DriverAttributeCollection(IEnumerable<IDriverAttribute> attributes) => this.attributes = attributes.ToList();

        public IDriverAttributeCollection Duplicate() => new DriverAttributeCollection(attributes.Select(a => a.Duplicate()));
        public void Configure(IDriverOperations driverOperations, IChannelParameters channelParameters) => attributes.ForEach(a => a.Configure(driverOperations, channelParameters));
        public void Query(IDriverOperations driverOperations, IChannelParameters channelParameters) => attributes.ForEach(a => a.Query(driverOperations, channelParameters));
        public IEnumerable<IDriverAttribute> CollectSynchronizedAttributes() => attributes;
        public IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent) => attributes.Select(a => a.CreateViewModelAttribute(instrument, parent)).ToList();
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export) => attributes.ForEach(a => a.ExchangeConfiguration(lexicon, container, export));
    }

    /// <summary>The host's channel parameters: a channel's name, whether it is enabled and its source.</summary>
    public interface IChannelParameters
    {
        string Name { get; }
        bool Enabled { get; }
        string Source { get; }
    }

    public abstract class BaseChannelParameters : IChannelParameters
    {
        protected BaseChannelParameters(string name, bool enabled, string source)
        {
            Name = name;
            Enabled = enabled;
            Source = source;
        }

        public string Name { get; }
        public bool Enabled { get; }
        public string Source { get; }
    }
}
