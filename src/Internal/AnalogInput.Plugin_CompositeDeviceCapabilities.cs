/*
 * Merges the capabilities of every device known to the device manager into one analog input
 * capability set. Aggregate properties union or concatenate the answers of each analog input or
 * digital device, while per-source queries ask only the device that owns the source. Trigger and
 * terminal queries widen a set of sources to the devices that share their chassis or parent. An
 * optional cache, opened with CreateLimitedSourcesCache and closed by disposing it, freezes
 * Sources and remembers per-sensor source lists until then.
 */
using Newtonsoft.Json;
using NationalInstruments.InstrumentFramework.Timing;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
    /// <summary>
    /// One facade over all devices; the device manager is the only place device capabilities come
    /// from, and the cache field is the only mutable state.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = CommonSuppressReasons.CodeGenClass)]
    internal sealed class CompositeDeviceCapabilities : BaseCompositeDeviceCapabilities<IDeviceCapabilities>, IDeviceCapabilities
    {
        #region Internal

        /// <summary>
        /// Null except between CreateLimitedSourcesCache and disposal of the object it returns;
        /// Sources and GetSupportedSourcesForSensorType check it first.
        /// </summary>
        private SourceCache sourceCache = null;

        #endregion

        #region Construction

        public CompositeDeviceCapabilities(IDeviceManager deviceManager) :
            base(deviceManager)
        {
        }

        public SensorType DefaultSensorType
        {
            get
            {
                // Union drops duplicates and keeps first-seen order, so the result is the default
                // of the first analog input device the manager enumerates; with no such device,
                // First throws.
                IEnumerable<SensorType> sensorTypes = new List<SensorType>();
                DeviceManager.ForEach(di =>
                {
                    var deviceCapabilities = (IDeviceCapabilities)di.DeviceCapabilities;
                    sensorTypes = sensorTypes.Union(new List<SensorType>() { deviceCapabilities.DefaultSensorType });
                }, DeviceType.AnalogInput);
                return sensorTypes.First();
            }
        }

        public IEnumerable<SensorType> SupportedSensorTypes
        {
            get
            {
                // Each device's list is unioned in, so a sensor type supported by several analog
                // input devices appears once, in order of first appearance.
                var supportedSensorTypes = new List<SensorType>();
                DeviceManager.ForEach(di =>
                {
                    var deviceCapabilities = (IDeviceCapabilities)di.DeviceCapabilities;
                    supportedSensorTypes = supportedSensorTypes.Union(deviceCapabilities.SupportedSensorTypes).ToList();
                }, DeviceType.AnalogInput);
                return supportedSensorTypes;
            }
        }

        public IList<SensorType> SupportedSensorTypesOfPreferredDevice
        {
            get
            {
                // Returns an empty array when there is no preferred device; otherwise only the
                // first preferred device is asked, looked up again by its name.
                if (DeviceManager.PreferredDevices.FirstOrDefault() == null)
                {
                    return new SensorType[] { };
                }

                var firstPreferredDevice = DeviceManager.PreferredDevices.First();
                var deviceCapabilities = (IDeviceCapabilities)DeviceManager.GetDeviceInformation(firstPreferredDevice.Name).DeviceCapabilities;
                return deviceCapabilities.SupportedSensorTypes.ToList();
            }
        }

        public IEnumerable<string> Terminals
        {
            get
            {
                // Collected from digital devices, not analog input ones, and concatenated with
                // AddRange, so duplicates across devices are kept.
                var digitalTerminals = new List<string>();
                DeviceManager.ForEach(di =>
                {
                    var deviceCapabilities = (IDeviceCapabilities)di.DeviceCapabilities;
                    digitalTerminals.AddRange(deviceCapabilities.Terminals);
                }, DeviceType.Digital);
                return digitalTerminals;
            }
        }

        public TimingType DefaultSampleTimingType
        {
            get
            {
                // With no analog input device the result is TimingType.None; otherwise only the
                // first such device decides.
                var aiDevice = DeviceManager.FirstOrDefault(DeviceType.AnalogInput);
                if (aiDevice == null)
                    return TimingType.None;

                var timingCapabilities = (Timing.IDeviceCapabilities)((IDeviceCapabilities)aiDevice.DeviceCapabilities);
                return timingCapabilities.DefaultSampleTimingType;
            }
        }
        #endregion

        #region IDeviceCapabilitiesBase Members

        public override IEnumerable<string> Sources
        {
            get
            {
                // While a cache is open this returns its snapshot; otherwise the base list is
                // filtered live by DeviceManager.IsSourceAvailable on every call.
                return sourceCache?.AllSources ?? base.Sources.Where(source => DeviceManager.IsSourceAvailable(source)).ToList();
            }
        }

        #endregion

        #region IDeviceCapabilities Members
        public IEnumerable<string> GetSupportedSourcesForSensorType(SensorType sensorType)
        {
            IList<string> cachedSources = null;
            // The null-conditional plus "?? false" treats a missing cache as a miss, so without a
            // cache every call re-queries all analog input devices.
            if (sourceCache?.TryGetSupportedSourcesForSensorType(sensorType, out cachedSources) ?? false)
            {
                return cachedSources;
            }

            var supportedSourcesList = new List<string>();
            DeviceManager.ForEach(di =>
            {
                var deviceCapabilities = (IDeviceCapabilities)di.DeviceCapabilities;
                // Concatenated, not unioned, so a source reported by two devices appears twice.
                supportedSourcesList.AddRange(deviceCapabilities.GetSupportedSourcesForSensorType(sensorType));
            }, DeviceType.AnalogInput);

            // Stores the same list instance that is returned, so later cache hits hand out that
            // instance.
            sourceCache?.AddSensorCache(sensorType, supportedSourcesList);

            return supportedSourcesList;
        }

        public ISensorCapabilities CapabilitiesForSensorType(SensorType sensorType, string source)
        {
            var deviceCapabilities = (IDeviceCapabilities)DeviceManager.GetDeviceCapabilitiesForSource(source);
            return deviceCapabilities.CapabilitiesForSensorType(sensorType, source);
        }

        public IEnumerable<TimingType> SupportedTimingTypes(IEnumerable<IChannel> channels)
        {
            // Only the first channel's current source picks the device; an empty channel sequence
            // makes First throw.
            string source = channels.First().Source.CurrentValue;
            var deviceCapabilities = (IDeviceCapabilities)DeviceManager.GetDeviceCapabilitiesForSource(source);
            Timing.IDeviceCapabilities timingCapabilities = deviceCapabilities;
            return timingCapabilities.SupportedTimingTypes(channels);
        }

        public double GetPollInterval(string source)
        {
            var deviceCapabilities = (IDeviceCapabilities)DeviceManager.GetDeviceCapabilitiesForSource(source);
            Timing.IDeviceCapabilities timingCapabilities = deviceCapabilities;
            return timingCapabilities.GetPollInterval(source);
        }

        public bool SupportsTriggering(IEnumerable<string> sources)
        {
            // Every source's own device must agree; an empty source list yields true because All
            // holds on an empty sequence.
            return sources.Select(source => (IDeviceCapabilities)DeviceManager.GetDeviceCapabilitiesForSource(source))
                          .All(deviceCapabilities => deviceCapabilities.SupportsTriggering(sources));
        }

        public IEnumerable<SensorType> SupportedSensorTypesForDevice(string device)
        {
            var deviceCapabilities = DeviceManager.GetDeviceCapabilities(device) as IDeviceCapabilities;
            return deviceCapabilities.SupportedSensorTypes;
        }

        public bool SupportsTimeTriggers(IEnumerable<string> sources)
        {
            // Example: a source on module M1 whose parent is C yields M1, C if C is a digital
            // device, and C's other digital modules. The join keeps only those devices whose name
            // is one of their parent names, here C, so C alone decides.
            var devicesReachableFromSources = GetDevicesReachableFromSources(sources);
            var parentDeviceNames = devicesReachableFromSources.Select(deviceCaps => deviceCaps.ChassisOrParentName)
                                                               .Where(parentDeviceName => !string.IsNullOrEmpty(parentDeviceName));
            var parentDevicesOfDevicesReachableFromSources =
                devicesReachableFromSources.Join(parentDeviceNames,
                                                 reachableDevice => reachableDevice.DeviceName,
                                                 parentDeviceName => parentDeviceName,
                                                 (reachableDevice, parentDeviceName) => reachableDevice);
            // False when no parent device is reachable, for instance when no source's device has a
            // parent name.
            return parentDevicesOfDevicesReachableFromSources.Any() &&
                parentDevicesOfDevicesReachableFromSources.All(deviceCaps => deviceCaps.SupportsTimeTriggers(sources));
        }

        public IEnumerable<string> GetSupportedDigitalReferenceTerminals(IEnumerable<string> sources)
        {
            return GetSupportedTerminals(sources, caps => caps.GetSupportedDigitalReferenceTerminals(sources));
        }

        public IEnumerable<string> GetSupportedDigitalStartTerminals(IEnumerable<string> sources)
        {
            return GetSupportedTerminals(sources, caps => caps.GetSupportedDigitalStartTerminals(sources));
        }

        public IEnumerable<string> GetSupportedAnalogTerminals(IEnumerable<string> sources)
        {
            return GetSupportedTerminals(sources, caps => caps.GetSupportedAnalogTerminals(sources));
        }

        public IDisposable CreateLimitedSourcesCache()
        {
            // The SourceCache constructor also sets this field; Sources is read before either
            // assignment, so the snapshot comes from the filtered live list when no earlier cache
            // is open.
            sourceCache = new SourceCache(this);
            return sourceCache;
        }

        public bool SupportsAnalogTriggers(IEnumerable<string> sources)
        {
            // Unlike SupportsTriggering, one reachable device supporting analog triggers is
            // enough.
            return GetDevicesReachableFromSources(sources).Any(deviceCaps => deviceCaps.SupportsAnalogTriggers(sources));
        }

        #endregion

        #region Internal

        /// <summary>
        /// Lives only for the span a caller holds the IDisposable; disposing it detaches it from
        /// the parent, so both cached queries fall back to live device lookups.
        /// </summary>
        private class SourceCache : IDisposable
        {
            private readonly CompositeDeviceCapabilities parent;
            private IDictionary<SensorType, IList<string>> sourceForSensorTypeCache;

            public SourceCache(CompositeDeviceCapabilities parent)
            {
                this.parent = parent;
                sourceForSensorTypeCache = new Dictionary<SensorType, IList<string>>();
                // Snapshot taken once; later device or availability changes are not seen until
                // disposal.
                AllSources = parent.Sources;
                parent.sourceCache = this;
            }

            public IEnumerable<string> AllSources { get; private set; }
            public bool TryGetSupportedSourcesForSensorType(SensorType sensor, out IList<string> supportedSourcesList)
            {
                return sourceForSensorTypeCache.TryGetValue(sensor, out supportedSourcesList);
            }

            public void AddSensorCache(SensorType sensor, IList<string> supportedSourcesList)
            {
                sourceForSensorTypeCache[sensor] = supportedSourcesList;
            }

            public void Dispose()
            {
                parent.sourceCache = null;
                sourceForSensorTypeCache = null;
                AllSources = null;
            }
        }

        private IEnumerable<string> QualifyTerminalsWithDeviceName(IEnumerable<string> unqualifiedTerminals, IDeviceCapabilities device)
        {
            // Prepends "/" and the device name with no separator added after the name, so the
            // terminal string must supply its own.
            return unqualifiedTerminals.Select(terminal => ("/" + device.DeviceName) + terminal);
        }

        private IEnumerable<string> GetSupportedTerminals(IEnumerable<string> sources, Func<IDeviceCapabilities, IEnumerable<string>> getSupportedTerminals)
        {
            // Distinct removes the same qualified terminal reported through several sources of one
            // device.
            return GetDevicesReachableFromSources(sources).SelectMany(deviceCaps => QualifyTerminalsWithDeviceName(getSupportedTerminals(deviceCaps), deviceCaps)).Distinct();
        }

        private IEnumerable<IDeviceCapabilities> GetDevicesReachableFromSources(IEnumerable<string> sources)
        {
            IList<IDeviceCapabilities> devices = new List<IDeviceCapabilities>();
            foreach (var source in sources)
            {
                // Each source contributes its own device even when it has no parent name.
                var deviceCaps = (IDeviceCapabilities)DeviceManager.GetDeviceCapabilitiesForSource(source);
                devices.Add(deviceCaps);
                string parent = deviceCaps.ChassisOrParentName;
                if (!string.IsNullOrEmpty(parent))
                {
                    // Adds every digital device in the same chassis or parent, and the parent
                    // itself when it is a device named that way.
                    DeviceManager.ForEach(info =>
                    {
                        if (info.ChassisOrParentName == parent || info.Name == parent)
                        {
                            devices.Add((IDeviceCapabilities)info.DeviceCapabilities);
                        }
                    }, DeviceType.Digital);
                }
            }
            // Distinct collapses a device reached through several sources; empty sources give an
            // empty result.
            return devices.Distinct();
        }

        #endregion
    }
}
