/*
 * Sets up the host side of a test. Simulation registers each simulated device's information with
 * one device manager, and builds instruments on that manager and a shared simulated driver
 * factory. HostChannel is a minimal channel with fixed alias, enabled flag and single-source
 * attributes, none of which take part in configuration exchange.
 */
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.SimulatedDevice;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Tests
{
    /// <summary>The host's side of a test: the simulated device in a device manager, and an instrument created on it.</summary>
    internal sealed class Simulation
    {
        public Simulation(params SimulatedDevice.SimulatedDevice[] devices)
        {
            // With no devices passed, one default simulated device is used, so the device manager
            // is never left empty.
            if (devices.Length == 0)
                devices = new[] { new SimulatedDevice.SimulatedDevice() };
            DeviceManager = new DeviceManager();
            foreach (var device in devices)
                DeviceManager.Add(device.CreateDeviceInformation());
        }

        public DeviceManager DeviceManager { get; }
        public SimulatedDriverFactory DriverFactory { get; } = new SimulatedDriverFactory();
        /// <summary>
        /// Read from the factory on each access, so it follows whatever the factory last recorded
        /// rather than holding a value of its own.
        /// </summary>
        public SimulatedDriverOperations Driver => DriverFactory.LastDriverOperations;

        /// <summary>
        /// Each call makes a new instrument, but all of them share this simulation's driver factory
        /// and device manager.
        /// </summary>
        public IInstrument CreateInstrument() => new InstrumentFactory().CreateInstrument(new InstrumentConstructorParameters(DriverFactory, DeviceManager));

        public CompositeDeviceCapabilities Capabilities() => new CompositeDeviceCapabilities(DeviceManager);
    }

    /// <summary>
    /// A channel as the host's IChannel only: the plug-in's Channel loads the sensor icons, which
    /// need WPF, so trigger tests hand the trigger settings this instead.
    /// </summary>
    internal sealed class HostChannel : IChannel
    {
        public HostChannel(string alias, string source)
        {
            Alias = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.None, new HelpSource(alias), alias);
            Enabled = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.None, new HelpSource(alias), true);
            // The only supported source is the one given, and it is also the current value.
            Source = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.None, new HelpSource(alias), new Dictionary<string, string> { { source, source } }, source);
        }

        public string Name => Alias.CurrentValue;
        public IStringAttribute Alias { get; }
        public IBooleanAttribute Enabled { get; }
        public IEnumAttribute<string> Source { get; }
        public DevicePresence DevicePresence => DevicePresence.Present;
        /// <summary>
        /// Returns the same instance, so a duplicate shares every attribute with the original.
        /// </summary>
        public IChannel Duplicate(IChannelCollection channelCollection) => this;
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export) { }
    }
}
