using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using NationalInstruments;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Timing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
    /// <summary>
    /// The Instrument class represents the analog input object that can be used in a measurement file.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = CommonSuppressReasons.CodeGenClass)]
    internal sealed class Instrument :
        BaseInstrument<InstrumentMemento, IDriverOperations, IDeviceCapabilities>
    {
        /// <summary>
        /// Created once by CreateInstrumentMemento and reused by every memento built later.
        /// </summary>
        private CompositeDeviceCapabilities compositeDeviceCapabilities;

        public Instrument(InstrumentConstructorParameters parameters) :
            base(parameters)
        {
        }

        /// <summary>
        /// Indicates whether the instrument supports data recording.
        /// </summary>
        public override bool SupportsRecording
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instrument has channels that are enabled and recording.
        /// </summary>
        public override bool CanRecord
        {
            get { return NotificationCollection.CanRecord; }
        }

        /// <summary>
        /// Gets a value indicating whether this instrument has channels that are enabled and can capture data.
        /// </summary>
        public override bool CanCapture
        {
            get { return DataStore.CanCapture; }
        }

        /// <summary>
        /// Gets the maximum rate of data (bits per second) at which the instrument should send data to 
        /// the data recorder.
        /// </summary>
        /// <remarks>
        /// The value returned is a rough estimate because actual acquisitions may use extra data movement overhead.
        /// </remarks>
        public override double Throughput
        {
            get { return Memento.Throughput; }
        }

        /// <summary>
        /// Gets the data names and data types associated with all channels added.
        /// </summary>
        public override IEnumerable<IDataInformation> DataNamesAndTypes
        {
            get
            {
                return Memento.DataNamesAndTypes;
            }
        }

        /// <summary>
        /// Gets or sets the instrument-specific implementation of the recorder observer.
        /// </summary>
        public override IDataRecorderObserver RecorderObserver { get; set; }

        /// <summary>
        /// Gets a value indicating whether the instrument supports multiple channels.
        /// </summary>
        public override bool SupportsMultipleChannels
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether to show the target selector.
        /// </summary>
        public override bool ShowTargetSelector
        {
            // The target selector is shown only while this feature toggle is on.
            get { return Features.UseSystemDesignerDesignDevicesInPanels.IsToggled; }
        }

        /// <summary>
        /// Gets the supported view types.
        /// </summary>
        public override ViewType SupportedViewTypes
        {
            get { return ViewType.List | ViewType.Graph | ViewType.Advanced; }
        }

        /// <summary>
        /// Gets a value indicating whether this instrument supports saving run state.
        /// </summary>
        public override bool SupportsSavingRunState { get { return false; } }

        /// <summary>
        /// Gets the behavior when loading an existing configuration file.
        /// </summary>
        public override StartupBehavior StartupBehavior { get { return StartupBehavior.UseExisting; } }

        /// <summary>
        /// Gets a value indicating whether this instrument should support the export configuration file feature.
        /// </summary>
        public override bool SupportsExportConfigurationFile { get { return false; } }

        /// <summary>
        /// Gets the behavior the instrument has when a hardware change is detected.
        /// </summary>
        /// <remarks>
        /// Usually the framework will update the existing instrument along with the hardware change. Some instruments
        /// may choose to disallow updating an existing instrument or not support hardware change.
        /// <see cref="UpdateBehavior"/>
        /// </remarks>
        public override UpdateBehavior HardwareChangeUpdateBehavior { get { return UpdateBehavior.AlwaysUpdate; } }

        /// <summary>
        /// Device list entries are removed only when no channel still refers to them.
        /// </summary>
        protected override bool RemoveDeviceListInformationOnlyIfNotReferenced { get { return true; } }
        protected override int DefaultNumberOfChannelsToAdd { get { return 1; } }
        protected override IDeviceDiscoveryNotificationFilter FilterForDeviceEvents { get { return Memento.NotificationFilter; } }

        /// <summary>
        /// Creates the view model.
        /// </summary>
        /// <param name="host">Container to resolve I-depend</param>
        /// <returns>The instrument view model</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = CommonSuppressReasons.VMDependencyInjectionPattern)]
        public override IInstrumentViewModel CreateInstrumentViewModel(Composition.ICompositionHost host)
        {
            return new InstrumentViewModel(this, host);
        }

        /// <summary>  
        /// Removes the devices from measurement file.  
        /// </summary>  
        /// <param name="devicesToRemove">The devices to be removed </param>  
        /// <remarks>
        /// This operation might not be supported by certain instruments.
        /// </remarks>
        public override void RemoveDevices(IEnumerable<DeviceIdentificationInformation> devicesToRemove)
        {
            // This instrument always rejects device removal.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates the attribute source managers.
        /// </summary>
        /// <returns>
        /// The attribute source managers for the instruments.
        /// </returns>
        public override IEnumerable<IAttributeSourceManager> CreateAttributeSourceManagersForInstruments()
        {
            return Enumerable.Empty<IAttributeSourceManager>();
        }

        /// <summary>
        /// Called when a configuration has been applied to the instrument.
        /// </summary>
        public override void OnNotifyUpdateConfiguration()
        {
            // Latched sources must be copied from the driver into the model before the channels
            // below read their latched previous and current values.
            SynchronizeLatchedSourcesFromDriverToModel();

            foreach (var channel in Memento.HardwareChannels)
            {
                if (channel.IsSourceChangeLatched())
                {
                    // The device list is updated before the latch is cleared, so a throw here
                    // leaves the change latched for the next update.
                    UpdateDeviceListForSourceChange(channel.LatchedPreviousSource, channel.LatchedCurrentSource);
                    channel.UnlatchSourceChange();
                }
            }

            // Runs after every latched source change has been applied, so the check sees the final
            // channel set.
            InstrumentMementoUtility.ThrowIfAnyChannelsAreMissing(Memento);
        }

        protected override NationalInstruments.InstrumentFramework.IRunModeInformation CreateRunModeInformation()
        {
            // The acquisition stops once a finite acquisition has finished, based on the memento's
            // timing settings.
            return new RunModeInformation(new StopForFinishedFiniteAcquisitionStrategy(
                Memento.Timing, InstrumentOperations.DriverOperations));
        }

        protected override InstrumentMemento CreateInstrumentMemento(IDeviceManager deviceManager,
            IChannelQueueManager channelQueueManager,
            IDriverAttributeFactory driverAttributeFactory)
        {
            // Sharing one composite object keeps an open limited sources cache valid across
            // mementos. It stays bound to the first device manager passed in.
            if (null == compositeDeviceCapabilities)
            {
                compositeDeviceCapabilities = new CompositeDeviceCapabilities(deviceManager);
            }
            return new InstrumentMemento(deviceManager, channelQueueManager,
                                         NotificationCollection, InstrumentOperations.DriverOperations,
                                         driverAttributeFactory, DriverFactory.CreateNameValidator(),
                                         compositeDeviceCapabilities, Logger);
        }

        /// <summary>
        /// Creates the instrument operations.
        /// </summary>
        /// <param name="driverFactory">The driver factory</param>
        /// <param name="driverOperations">The driver operations</param>
        /// <param name="notificationCollection">The notification collection</param>
        /// <returns>The instrument operations</returns>
        protected override IInstrumentOperations<InstrumentMemento, IDriverOperations>
            CreateInstrumentOperations(IDriverFactory driverFactory,
                                       IDriverOperations driverOperations,
                                       IInstrumentNotificationCollection notificationCollection)
        {
            // The instrument acts as its own data recorder for the operations object.
            return new InstrumentOperations(driverFactory, driverOperations, notificationCollection)
            {
                DataRecorder = this
            };
        }

        protected override IConfigurationLexicon CreateConfigurationLexicon()
        {
            return new ConfigurationLexicon();
        }

        /// <summary>
        /// No custom error strategy is supplied, so every exception gets the default handling.
        /// </summary>
        protected override bool TryGetCustomInstrumentErrorStrategy(Exception e, out IInstrumentErrorStrategy errorStrategy)
        {
            errorStrategy = null;
            return false;
        }

        protected override string GetDefaultFunctionForDevice(NationalInstruments.InstrumentFramework.IDeviceCapabilities deviceCapabilities)
        {
            return ((IDeviceCapabilities)deviceCapabilities).DefaultSensorType.ToString();
        }

        protected override IDeviceInformation GetDefaultDevice(IDeviceManager deviceManager)
        {
            // The preferred default is an analog input device whose default sensor type is
            // Voltage, compared by the enum's name.
            return deviceManager.GetDefaultDevice((deviceInformation) =>
                GetDefaultFunctionForDevice(deviceInformation.DeviceCapabilities).Equals(SensorType.Voltage.ToString()), DeviceType.AnalogInput);
        }

        /// <summary>
        /// Gets the exception translator for the instrument.
        /// </summary>
        /// <returns>
        /// An exception translator.
        /// </returns>
        protected override IExceptionTranslator GetCustomExceptionTranslator()
        {
            // Null means no instrument-specific exception translation.
            return null;
        }
    }
}
