/*
 * Holds the configuration of an analog input instrument: its channels, its timing and its trigger
 * settings, on top of the shared base memento. The constructor limits timing to finite-sample and
 * continuous input modes. It offers start and reference triggers only when the driver exposes
 * those operations. Channels are built from specifications in CreateChannel, each getting a sensor
 * type and fresh driver attribute collections. Other members gather attributes from timing,
 * triggers and display settings for layout, configuration-pane and synchronization needs.
 * Configuration is exchanged with a lexicon in a fixed order: channels, then timing, then
 * triggers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
	// <summary>
	// Instrument memento that represents the state of a generic instrument.
	// </summary>
	internal sealed class InstrumentMemento : BaseInstrumentMemento
	{
		#region Fields

		/// <summary>
		/// Used by CreateChannel whenever a specification gives no function.
		/// </summary>
		public const SensorType DefaultSensorType = SensorType.Voltage;

		private readonly CompositeDeviceCapabilities compositeDeviceCapabilities;
                /// <summary>
                /// Channel names come from this fixed, unlocalized format, while aliases use the
                /// localized ChannelAliasFormat.
                /// </summary>
                private const string UnlocalizedChannelNameFormat = "Input {0}";
		
		#endregion // Fields

		#region Constructor

		public InstrumentMemento(IDeviceManager deviceManager, IChannelQueueManager channelQueueManager, IInstrumentNotificationCollection notificationCollection, IDriverOperations driverOperations, IDriverAttributeFactory driverAttributeFactory, INameValidator nameValidator, CompositeDeviceCapabilities compositeDeviceCapabilities, ICeipLogger logger)
			: base(Resources.Strings.SensorMeasurement, MonitorMode.MeasurementCommands, channelQueueManager, new DisplaySettings(notificationCollection), driverAttributeFactory, nameValidator, logger)
		{
			this.compositeDeviceCapabilities = compositeDeviceCapabilities;

			// Only NSamples and Continuous are offered as timing modes for this input direction.
			Timing = new NationalInstruments.InstrumentFramework.Timing.TimingConfiguration(
				notificationCollection,
				compositeDeviceCapabilities,
				NationalInstruments.InstrumentFramework.Timing.Direction.Input,
				new List<NationalInstruments.InstrumentFramework.Timing.TimingMode>()
				{
					NationalInstruments.InstrumentFramework.Timing.TimingMode.NSamples,
					NationalInstruments.InstrumentFramework.Timing.TimingMode.Continuous
				});

			// None is always present, so CompositeTriggerSettings always has at least one mode to
			// choose from. Start and Reference are added only when the driver exposes the matching
			// operations.
			var triggerSettings = new Dictionary<Triggers.Internal.TriggerMode, Triggers.ITriggerSettings>();
			triggerSettings.Add(Triggers.Internal.TriggerMode.None, new Triggers.Internal.NoopTriggerSettings());
			if (driverOperations.StartTriggerOperations != null)
				triggerSettings.Add(Triggers.Internal.TriggerMode.Start, new Triggers.Internal.Start.TriggerSettings(compositeDeviceCapabilities));
			if (driverOperations.ReferenceTriggerOperations != null)
				triggerSettings.Add(Triggers.Internal.TriggerMode.Reference, new Triggers.Internal.Reference.TriggerSettings(compositeDeviceCapabilities));
			TriggerSettings = new Triggers.Internal.CompositeTriggerSettings(triggerSettings);
		}

		#endregion // Constructor

		#region Public Properties

		public NationalInstruments.InstrumentFramework.Timing.TimingConfiguration Timing { get; }

		public Triggers.ITriggerSettings TriggerSettings { get; }

		public double Throughput
		{
			get
			{
				// Sample rate is samples/sec. We need megabytes/sec.
				double sampleRate = Timing.SampleRate.CurrentValue;

				// Determine the number of channels that are currently enabled.
				var enabledChannelCount = Channels.Count(channel => channel.Enabled.CurrentValue);

				// Each sample of each enabled channel counts as 8 bytes. For example, 4 enabled
				// channels at 1000 S/s give 8*4*1000/1e6 = 0.032 MB/s. With no enabled channels or
				// a zero rate, the result would be 0, so it is raised to the 0.0005 floor instead.
				return Math.Max(8 * enabledChannelCount * sampleRate / 1e6, 0.0005);
			}
		}

		// The name and data type of each enabled channel.
		public IEnumerable<IDataInformation> DataNamesAndTypes => Channels.Where(channel => channel.Enabled.CurrentValue).Select(channel => new DataInformation(channel.Alias.CurrentValue, DataTypes.NITypes.DoubleAnalogWaveform));

		#endregion // Public Properties

		#region Channels

		/// <summary>
		/// Channels can be added only while the composite capabilities list at least one source.
		/// </summary>
		public override bool CanAddChannel => compositeDeviceCapabilities.Sources.Any();

		public override bool CanRemoveChannel => true;

		public override bool CanEnableDisableChannel => true;

		public override string ChannelType => NationalInstruments.InstrumentFramework.Resources.Strings.Input;

		public override int PreferredNumberOfChannels => 32;

		/// <summary>
		/// Filters the base attribute sources down to Channel instances, so other kinds of source
		/// never appear here.
		/// </summary>
		public IEnumerable<Channel> Channels => AttributeSources.OfType<Channel>();

		#endregion // Channels

		#region Base Overrides

		/// <summary>
		/// Every device name passes the first filter. Device presence is updated only when a device
		/// in the discovery event is named by some channel.
		/// </summary>
		protected override IDeviceDiscoveryNotificationFilter FilterForDeviceEvents => new DeviceDiscoveryNotificationFilter(deviceNames => true, devicesInvolvedInDiscoveryEvent => (IsDeviceNamePresentInChannelCollection(devicesInvolvedInDiscoveryEvent) ? UpdateBehavior.UpdateDevicePresence : UpdateBehavior.DoNotUpdateDevicePresence));

		protected override string ChannelNameFormat => UnlocalizedChannelNameFormat;

		protected override string ChannelAliasFormat => Resources.Strings.ChannelNameFormat;

		protected override IEnumerable<IDeviceDiscoveryObserver> DeviceDiscoveryObservers
		{
			get
			{
				// A new list is built on each get, holding the hardware channels followed by the
				// trigger settings, so both receive discovery notifications.
				var observers = new List<IDeviceDiscoveryObserver>();
				observers.AddRange(HardwareChannels);
				observers.Add(TriggerSettings);

				return observers;
			}
		}

		#endregion // Base Overrides

		#region Public Methods

		public IDisposable CreateLimitedSourcesCache() => compositeDeviceCapabilities.CreateLimitedSourcesCache();

		/// <summary>
		/// Layout-changing attributes are concatenated in the order trigger settings, timing, then
		/// display settings.
		/// </summary>
		public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
		{
			var attributes = new List<IAttribute>();
			attributes.AddRange(TriggerSettings.GetAttributesCausingLayoutChange());
			attributes.AddRange(Timing.GetAttributesCausingLayoutChange());
			attributes.AddRange(DisplaySettings.GetAttributesCausingLayoutChange());
			return attributes;
		}

		/// <summary>
		/// The channel list is not used; adding channels only refreshes device presence from the
		/// device list information.
		/// </summary>
		public override void OnChannelsAdded(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation) => UpdateDevicePresenceForChannels(deviceListInformation);

		public override void OnChannelsRemoved(IEnumerable<IChannel> channelList, DeviceListInformation deviceListInformation) => UpdateDevicePresenceForChannels(deviceListInformation);

		#endregion // Public Methods

		#region Protected Methods

		/// <summary>
		/// Only timing and trigger attributes are offered to the configuration pane, in that order.
		/// </summary>
		protected override IEnumerable<IViewModelAttribute> CreateMementoConfigurationPaneViewModelAttributesForDocument(IInstrument instrument)
		{
			var attributes = new List<IViewModelAttribute>();
			attributes.AddRange(Timing.CreateConfigurationPaneViewModelAttributesForDocument(instrument));
			attributes.AddRange(TriggerSettings.CreateConfigurationPaneViewModelAttributesForDocument(instrument));
			return attributes;
		}

		protected override void ExchangeMementoConfiguration(IConfigurationLexicon lexicon, Newtonsoft.Json.Linq.JContainer container, bool export)
		{
			// This cast assumes the lexicon is a ConfigurationLexicon; any other lexicon makes
			// configurationLexicon null and the Timing exchange fails.
			var configurationLexicon = lexicon as ConfigurationLexicon;
			// Channels are exchanged first, through the channel queue manager, before timing and
			// triggers.
			lexicon.ExchangeConfiguration(container, lexicon.Channels, Channels.Cast<Channel>().ToList(), export, ChannelQueueManager);
			lexicon.ExchangeConfiguration(container, configurationLexicon.Timing, Timing, export);
			lexicon.ExchangeConfiguration(container, configurationLexicon.TriggerSettings, TriggerSettings, export);
		}

		protected override IEnumerable<IAttribute> CollectSynchronizedAttributes()
		{
			var attributes = new List<IAttribute>();
			attributes.AddRange(Timing.CollectSynchronizedAttributes());
			attributes.AddRange(TriggerSettings.CollectSynchronizedAttributes());
			return attributes;
		}

		/// <summary>
		/// A null function keeps DefaultSensorType. A non-null function is parsed
		/// case-insensitively as a SensorType, and text that fails to parse throws
		/// ArgumentException with a localized message.
		/// </summary>
		protected override IChannel CreateChannel(string name, string alias, int channelIndex, IChannelCollection channelCollection, IChannelSpecification specification)
		{
			var sensorType = InstrumentMemento.DefaultSensorType;
			if (specification.Function != null)
			{
				var didParse = Enum.TryParse(specification.Function, true, out sensorType);
				if (!didParse)
				{
					var functionNotValid = string.Format(NationalInstruments.InstrumentFramework.Resources.Strings.FunctionNotValid, specification.Function, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.AnalogInput);
					throw new ArgumentException(functionNotValid);
				}
			}

			// Each channel gets its own immediate and delayed driver attribute collections,
			// created fresh from the factory.
			var driverAttributes = new DriverAttributeCollection(DriverAttributeFactory.CreateDriverChannelAttributes());
			var delayedDriverAttributes = new DriverAttributeCollection(DriverAttributeFactory.CreateDelayedDriverChannelAttributes());

			var hardwareParameters = new HardwareChannelConstructorParameters<IDeviceCapabilities>(
				name,
												alias,
												specification.Source,
												channelIndex,
												channelCollection,
												NameValidator,
												specification.ProductIdentifier,
												specification.DeviceConnectionMode,
												specification.DevicePresence,
												compositeDeviceCapabilities,
												Logger);

			// The hardware parameters carry the shared composite capabilities and the
			// specification's source, product, connection mode and presence into the new Channel.
			return new Channel(hardwareParameters, sensorType, driverAttributes, delayedDriverAttributes);
		}

		protected override void UpdateAttributeAccessInternal(bool initialize)
		{
		}

		#endregion // Protected Methods
	}
}
