using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Restricted;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
	// <summary>
	// Handles instrument operations such as update, DMA, etc.
	// </summary>
	internal sealed class InstrumentOperations : BaseInstrumentOperations<InstrumentMemento, IDriverOperations>, IPollingInstrumentOperations<InstrumentMemento, IDriverOperations>, ITriggeredInstrumentOperations<InstrumentMemento, IDriverOperations>
	{
		#region Fields

		private bool errorOccurredDuringLastUpdateConfiguration = false;

		#endregion

		#region Constructor

		public InstrumentOperations(IDriverFactory driverFactory, IDriverOperations driverOperations, IInstrumentNotificationCollection notificationCollection)
			: base(driverFactory, driverOperations, notificationCollection)
		{
		}

		#endregion // Constructor
	
		#region Public Properties

		public IDataRecorder DataRecorder { get; set; }

		public override IDataStore DataStore { get; set; }

		#endregion // Public Properties

		#region IInstrumentOperations

		public double GetPollInterval(InstrumentMemento instrumentMemento)
		{
			var enabledChannels = instrumentMemento.Channels.Where(channel => channel.Enabled.CurrentValue);
			return instrumentMemento.Timing.GetPollInterval(enabledChannels);
		}

		public override void QueryConfiguration(InstrumentMemento instrumentMemento)
		{
			if (!Validated)
				return;

			// Query all of the attributes from the driver
			foreach (var channel in instrumentMemento.Channels)
				channel.Query(DriverOperations);

			// Timing and device-specific attributes depend on channel attributes
			var enabledChannels = instrumentMemento.Channels
				.Where(channel => channel.Enabled.CurrentValue)
				.Cast<Channel>();
			if (enabledChannels.Any())
			{
				instrumentMemento.Timing.Query();
				instrumentMemento.DisplaySettings.UpdateHistoryAttributes(instrumentMemento.Timing, instrumentMemento.Throughput);
				instrumentMemento.TriggerSettings.Query(DriverOperations, enabledChannels);
			}
		}

		public override void UpdateConfiguration(InstrumentMemento instrumentMemento, IUpdateInformation updateInformation)
		{
			// Reset at the start so that only a failure in this run makes ShouldClearConfiguration
			// ask for a reconfiguration from scratch.
			errorOccurredDuringLastUpdateConfiguration = false;

			// Find any channels that need updating
			var enabledAndPresentChannels = GetEnabledAndPresentChannelsFromMemento(instrumentMemento);

			// Channel-dependent timing attributes are updated before the channels are configured,
			// using the constraints from the triggers.
			instrumentMemento.Timing.UpdateChannelDependentAttributes(DriverOperations, enabledAndPresentChannels, instrumentMemento.TriggerSettings.TimingConstraints);

			// Configure the channels that need configuring
			var channelsNeedingConfiguration = DetermineChannelsToConfigure<Channel, IDeviceCapabilities>(instrumentMemento, updateInformation);
			// Every channel gets its Configure call even when an earlier one fails; the error is
			// thrown once the loop has finished.
			InstrumentMementoUtility.ForeachWithDeferredThrow(channelsNeedingConfiguration, channel => channel.Configure(DriverOperations, updateInformation));

			// The driver will throw a fatal error if trying to configure a disconnected device, so we skip those.
			var presentChannelsNeedingConfiguration = channelsNeedingConfiguration.Where(channel => channel.DevicePresence != DevicePresence.Absent);

			// A failure here is kept instead of thrown, because some delayed attributes can be set
			// only after timing and triggers are configured.
			Exception delayedException = ConfigureDelayedDriverAttributes(presentChannelsNeedingConfiguration);

			// Timing and device-specific settings (triggering, etc.) depend on channel settings - need to configure this after the channels
			try
			{
				instrumentMemento.Timing.Configure(DriverOperations, enabledAndPresentChannels, GetPollInterval(instrumentMemento), instrumentMemento.TriggerSettings.TimingConstraints);
				instrumentMemento.TriggerSettings.Configure(DriverOperations, enabledAndPresentChannels);
			}
			catch
			{
				// A failed timing or trigger setup marks the configuration as broken, so the next
				// update starts from scratch.
				errorOccurredDuringLastUpdateConfiguration = true;
				throw;
			}

			if (delayedException != null)
			{
				// If there was a previously deferred exception, let's try to configure the delayed attributes again now that
				// they may have been unlocked by setting timing and trigger attributes.
				delayedException = ConfigureDelayedDriverAttributes(presentChannelsNeedingConfiguration);

				if (delayedException != null)
				{
					errorOccurredDuringLastUpdateConfiguration = true;
					throw delayedException;
				}
			}

			// Now clear out all channel attribute "dirty" bits
			foreach (var channel in instrumentMemento.Channels)
			{
				// Dirty state is cleared only after the whole configuration has succeeded; any
				// exception above leaves it in place for a retry.
				channel.LatchSourceChange(channel.PreviousSource.CurrentValue, channel.Source.CurrentValue);
				// Do not clear validation errors, as they apply to the whole channel.

				channel.UpdatePreviousValues();
			}
		}

		public override void UpdateImmediateAttributes(InstrumentMemento instrumentMemento, IEnumerable<IAttribute> changedImmediateDriverAttributes)
		{
			InstrumentMementoUtility.UpdateHideGraph(instrumentMemento);
		}

		#endregion // IInstrumentOperations

		#region Base Overrides

		public override void Start(InstrumentMemento instrumentMemento)
		{
			// Throw if there are missing channels, or if any channel does not support its measurement type.
			InstrumentMementoUtility.ThrowIfAnyChannelsAreMissing(instrumentMemento);
			ThrowIfAnyChannelDoesNotSupportMeasurementType(instrumentMemento);

			base.Start(instrumentMemento);
		}

		#endregion // Base Overrides

		#region ITriggeredInstrumentOperations

		public void Execute(InstrumentMemento instrumentMemento)
		{
			Read(instrumentMemento);
		}

		public void Cancel()
		{
			DriverOperations.Abort();
		}

		public override bool ShouldClearConfiguration(IUpdateInformation updateInformation)
		{
			var channelsWereRemoved = updateInformation.RemovedChannels.Any();
			// A flag test with an AND mask, so other flags set alongside it do not affect the
			// result.
			var configurationWasForced = (updateInformation.UpdateBehaviorFlags & UpdateBehavior.ForceConfigurationOfDriverFromScratch) == UpdateBehavior.ForceConfigurationOfDriverFromScratch;
			return channelsWereRemoved || configurationWasForced || errorOccurredDuringLastUpdateConfiguration;
		}

		public override IDisposable EnterBatchScope(InstrumentMemento memento) => memento.CreateLimitedSourcesCache();

		#endregion // ITriggeredInstrumentOperations

		#region Private Methods

		private void Read(InstrumentMemento instrumentMemento)
		{
			int sampleCount = instrumentMemento.Timing.ActiveSampleCount;
			var timingOperations = instrumentMemento.Timing.TimingOperations;
			string[] channelNames;
			DateTime[] startTimes;
			double[] dts;
			double[][] data;

			// The driver returns parallel arrays with one entry per read channel, indexed the same
			// way as channelNames.
			DriverOperations.Read(timingOperations, sampleCount, out channelNames, out startTimes, out dts, out data);

			var waveforms = new AnalogWaveform<double>[channelNames.Length];
			var channelAliases = new string[channelNames.Length];

			lock (instrumentMemento)
			{
				// This export uses the memento, so we just lock the memento,
				// which should exclude us from racing a configuration change.

				var channelList = instrumentMemento.Channels.ToList();
				var channelForAlias = new Dictionary<string, Channel>();
				// Add throws on a duplicate key, so this relies on channel aliases being unique.
				channelList.ForEach(channel => channelForAlias.Add(channel.Alias.CurrentValue, channel));
				var configurationLexicon = new ConfigurationLexicon();
				for (int i = 0; i != channelNames.Length; ++i)
				{
					var startTime = new PrecisionDateTime(startTimes[i]).ToLocalTime();
					var dt = new PrecisionTimeSpan(dts[i]);
					var values = data[i];

					// No new data available -- just get outtahere
					if (values.IsEmpty())
						return;

					// The driver reports channels by alias, and the alias key is used to find the
					// matching channel.
					var channel = channelForAlias[channelNames[i]];
					string channelAlias = channel.Alias.CurrentValue;

					channel.UpdateData(startTime, dt, values);
					var waveform = CreateAnalogWaveform(startTime, dt, values, channelAlias, channel.DisplayValue.Units);
					// Metadata comes from the channel matched by alias: the driver's arrays hold only
					// the channels it read, so a position among all channels may name another one.
					waveform.ExtendedProperties.Add(NationalInstruments.DataManagement.SourceModel.WaveformMetadataKeys.PlotMaximum, channel.ActiveSensorConfiguration.Maximum.CurrentValue);
					waveform.ExtendedProperties.Add(NationalInstruments.DataManagement.SourceModel.WaveformMetadataKeys.PlotMinimum, channel.ActiveSensorConfiguration.Minimum.CurrentValue);
					waveform.ExtendedProperties.Add(NationalInstruments.DataManagement.SourceModel.WaveformMetadataKeys.PlotColorARGB, channel.PlotColor.CurrentValue);
					waveform.ExtendedProperties.Add(NationalInstruments.DataManagement.SourceModel.WaveformMetadataKeys.BaseUnit, channel.ActiveSensorConfiguration.Units.CurrentValue.ToString());
					waveform.ExtendedProperties.Add(NationalInstruments.DataManagement.SourceModel.WaveformMetadataKeys.FormatFactoryIdentifier, "{5D2CAE8E-815A-45DD-916D-F2E1456952FD}");
					var formatJObject = new Newtonsoft.Json.Linq.JObject();
					// The channel's value formatter is serialized to JSON and stored in the
					// waveform, so the display format goes with the data.
					channel.DisplayValue.ValueFormatter.ExchangeConfiguration(configurationLexicon, formatJObject, export: true);
					var formatJSerialized = formatJObject.ToString();
					waveform.ExtendedProperties.Add(NationalInstruments.DataManagement.SourceModel.WaveformMetadataKeys.FormatFactoryParameters, formatJSerialized);
					waveforms[i] = waveform;
					channelAliases[i] = channelAlias;
				}
			}

			if (DataStore != null)
				DataStore.AppendData(waveforms);

			var recorder = this.DataRecorder;
			// DataRecorder is dereferenced without a null check, so it must be set before a read.
			if (recorder.RecorderObserver != null)
				recorder.RecorderObserver.OnNewData(recorder, channelAliases, waveforms, NotificationCollection);
		}

		/// <summary>
		/// Stops at the first failing channel and returns its exception instead of throwing, so the
		/// caller can retry after timing is set.
		/// </summary>
		private Exception ConfigureDelayedDriverAttributes(IEnumerable<Channel> channels)
		{
			foreach (var channel in channels)
			{
				try
				{
					channel.ConfigureDelayedDriverAttributes(DriverOperations);
				}
				catch (Exception exception)
				{
					return exception;
				}
			}

			return null;
		}

		private void ThrowIfAnyChannelDoesNotSupportMeasurementType(InstrumentMemento instrumentMemento)
		{
			foreach (var channel in instrumentMemento.Channels)
			{
				// The source may not be supported in the version of Device Services this is running.
				if (DriverOperations.DeviceManager.GetDeviceCapabilitiesForSource(channel.Source.CurrentValue) is IDeviceCapabilities supportedMeasurementCapabilities)
				{
					// If we didn't find the source in the list of supporting sources, throw an error.
					if (!supportedMeasurementCapabilities.GetSupportedSourcesForSensorType(channel.SensorType.CurrentValue).Any(src => src.Equals(channel.Source.CurrentValue)))
						throw new InstrumentFrameworkException(NationalInstruments.InstrumentFramework.Resources.Strings.DeviceAvailableButUnsupportedError);
				}
			}
		}

		#endregion // Private Methods
	}
}
