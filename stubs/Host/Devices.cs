// Stand-in for the host application's framework (not the real framework): devices, their
// capabilities and the device manager that hands them to an instrument.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    [Flags]
    public enum DeviceType { None = 0, AnalogInput = 1, Digital = 2, All = AnalogInput | Digital }

    public enum DevicePresence { Present, Missing, Absent = Missing }

    public enum DeviceConnectionMode { Local, Remote }

    /// <summary>What one source (physical channel) of a device can do.</summary>
    public interface ISourceCapabilities
    {
        string Source { get; }
    }

    /// <summary>What a device can do.</summary>
    public interface IDeviceCapabilities
    {
        string DeviceName { get; }
        string ChassisOrParentName { get; }
        IEnumerable<string> Sources { get; }
        IEnumerable<ISourceCapabilities> SourceCapabilities { get; }
    }

    public static class DeviceCapabilitiesExtensions
    {
        /// <summary>The capabilities of one source, or null when the device has no such source.</summary>
        public static ISourceCapabilities CapabilitiesForSource(this IDeviceCapabilities deviceCapabilities, string source)
            => deviceCapabilities.SourceCapabilities.FirstOrDefault(capabilities => capabilities.Source == source);
    }

    public interface IDeviceInformation
    {
        string Name { get; }
        string ProductIdentifier { get; }
        string ChassisOrParentName { get; }
        DeviceType DeviceType { get; }
        DevicePresence DevicePresence { get; }
        IDeviceCapabilities DeviceCapabilities { get; }
    }

    public sealed class DeviceInformation : IDeviceInformation
    {
        public DeviceInformation(string name, string productIdentifier, DeviceType deviceType, IDeviceCapabilities deviceCapabilities, string chassisOrParentName = null)
        {
            Name = name;
            ProductIdentifier = productIdentifier;
            DeviceType = deviceType;
            DeviceCapabilities = deviceCapabilities;
            ChassisOrParentName = chassisOrParentName;
        }

        public string Name { get; }
        public string ProductIdentifier { get; }
        public string ChassisOrParentName { get; }
        public DeviceType DeviceType { get; }
        public DevicePresence DevicePresence { get; set; }
        public IDeviceCapabilities DeviceCapabilities { get; }
    }

    public interface IDeviceManager
    {
        IEnumerable<IDeviceInformation> Devices { get; }
        IEnumerable<IDeviceInformation> PreferredDevices { get; }
        void ForEach(Action<IDeviceInformation> action, DeviceType deviceType);
        IDeviceInformation FirstOrDefault(DeviceType deviceType);
        IDeviceInformation GetDeviceInformation(string deviceName);
        IDeviceInformation GetDeviceInformationForSource(string source);
        IDeviceCapabilities GetDeviceCapabilities(string deviceName);
        IDeviceCapabilities GetDeviceCapabilitiesForSource(string source);
        bool IsSourceAvailable(string source);
        IDeviceInformation GetDefaultDevice(Func<IDeviceInformation, bool> predicate, DeviceType deviceType);
    }

    /// <summary>Holds the devices the host found.</summary>
    public sealed class DeviceManager : IDeviceManager
    {
        private readonly List<IDeviceInformation> devices = new List<IDeviceInformation>();

        public DeviceManager(params IDeviceInformation[] devices) => this.devices.AddRange(devices);

        public IEnumerable<IDeviceInformation> Devices => devices;
        public IEnumerable<IDeviceInformation> PreferredDevices => devices.Where(d => d.DevicePresence == DevicePresence.Present).Take(1);

        public void Add(IDeviceInformation device) => devices.Add(device);

        public void ForEach(Action<IDeviceInformation> action, DeviceType deviceType)
        {
            foreach (var device in devices.Where(d => (d.DeviceType & deviceType) != 0).ToList())
                action(device);
        }

        public IDeviceInformation FirstOrDefault(DeviceType deviceType) => devices.FirstOrDefault(d => (d.DeviceType & deviceType) != 0);
        public IDeviceInformation GetDeviceInformation(string deviceName) => devices.FirstOrDefault(d => d.Name == deviceName);
        public IDeviceInformation GetDeviceInformationForSource(string source) => devices.FirstOrDefault(d => d.DeviceCapabilities.Sources.Contains(source));
        public IDeviceCapabilities GetDeviceCapabilities(string deviceName) => GetDeviceInformation(deviceName)?.DeviceCapabilities;
        public IDeviceCapabilities GetDeviceCapabilitiesForSource(string source) => GetDeviceInformationForSource(source)?.DeviceCapabilities;
        public bool IsSourceAvailable(string source) => GetDeviceInformationForSource(source)?.DevicePresence == DevicePresence.Present;
        public IDeviceInformation GetDefaultDevice(Func<IDeviceInformation, bool> predicate, DeviceType deviceType)
            => devices.Where(d => (d.DeviceType & deviceType) != 0).FirstOrDefault(predicate) ?? FirstOrDefault(deviceType);
    }

    /// <summary>The capabilities of all devices of a device manager, as one.</summary>
    public abstract class BaseCompositeDeviceCapabilities<TDeviceCapabilities> : IDeviceCapabilities
        where TDeviceCapabilities : class, IDeviceCapabilities
    {
        protected BaseCompositeDeviceCapabilities(IDeviceManager deviceManager) => DeviceManager = deviceManager;

        public IDeviceManager DeviceManager { get; }
        public string DeviceName => null;
        public string ChassisOrParentName => null;
        public virtual IEnumerable<string> Sources => DeviceManager.Devices.SelectMany(d => d.DeviceCapabilities.Sources).ToList();
        public IEnumerable<ISourceCapabilities> SourceCapabilities => DeviceManager.Devices.SelectMany(d => d.DeviceCapabilities.SourceCapabilities);
    }

    public interface IDeviceDiscoveryNotificationFilter
    {
        bool ShouldNotify(IEnumerable<string> deviceNames);
        UpdateBehavior GetUpdateBehavior(IEnumerable<string> devicesInvolvedInDiscoveryEvent);
    }

    public sealed class DeviceDiscoveryNotificationFilter : IDeviceDiscoveryNotificationFilter
    {
        private readonly Func<IEnumerable<string>, bool> shouldNotify;
        private readonly Func<IEnumerable<string>, UpdateBehavior> updateBehavior;

        public DeviceDiscoveryNotificationFilter(Func<IEnumerable<string>, bool> shouldNotify, Func<IEnumerable<string>, UpdateBehavior> updateBehavior)
        {
            this.shouldNotify = shouldNotify;
            this.updateBehavior = updateBehavior;
        }

        public static IDeviceDiscoveryNotificationFilter AlwaysNotifyAlwaysClearAndUpdateThenResume { get; } =
            new DeviceDiscoveryNotificationFilter(names => true, names => UpdateBehavior.UpdateDevicePresence);

        public bool ShouldNotify(IEnumerable<string> deviceNames) => shouldNotify(deviceNames);
        public UpdateBehavior GetUpdateBehavior(IEnumerable<string> devicesInvolvedInDiscoveryEvent) => updateBehavior(devicesInvolvedInDiscoveryEvent);
    }

    /// <summary>Told when devices are added, removed, renamed or updated.</summary>
    public interface IDeviceDiscoveryObserver
    {
        IDeviceDiscoveryNotificationFilter NotificationFilter { get; }
        void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation addedDeviceInformation);
        void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation);
        void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation, string oldName, string newName);
        void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation);
    }

    public sealed class DeviceIdentificationInformation
    {
        public DeviceIdentificationInformation(string name, string productIdentifier)
        {
            Name = name;
            ProductIdentifier = productIdentifier;
        }

        public string Name { get; }
        public string ProductIdentifier { get; }
    }

    /// <summary>The devices an instrument's channels use.</summary>
    public sealed class DeviceListInformation
    {
        public DeviceListInformation(IEnumerable<IDeviceInformation> devices) => Devices = devices.ToList();
        public IEnumerable<IDeviceInformation> Devices { get; }
    }

    public interface INameValidator
    {
        bool IsValid(string name);
    }

    public sealed class NameValidator : INameValidator
    {
        public bool IsValid(string name) => !string.IsNullOrWhiteSpace(name);
    }

    /// <summary>The driver's operations for a task.</summary>
    public interface IDriverOperations
    {
        IDeviceManager DeviceManager { get; }
        void ClearConfiguration();
        void Start();
        void Stop();
        void Abort();
    }

    public interface IDriverFactory
    {
        IDriverOperations CreateDriverOperations(IDeviceManager deviceManager);
        INameValidator CreateNameValidator();
        IDriverAttributeFactory CreateDriverAttributeFactory();
    }
}
