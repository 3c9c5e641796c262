/*
 * Exercises the plug-in's core through the Simulation helper. It covers the memento a new
 * instrument starts with, composite device capabilities over several simulated devices, and the
 * start-trigger settings' configure and query round trip through the simulated driver. It also
 * covers when InstrumentOperations asks for the driver configuration to be cleared, the lexicon's
 * reading and writing of configuration files, reference-trigger timing constraints and a voltage
 * excitation default. Most tests build their own Simulation, so the driver state set in one test
 * does not carry into another.
 */
using System;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Advanced;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale.Linear.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;
using NationalInstruments.InstrumentFramework.SimulatedDevice;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Tests
{
    public class CoreTests
    {
        [Fact]
        public void CreatedInstrumentOffersEveryTriggerModeAndTheThroughputFloor()
        {
            var simulation = new Simulation();
            var memento = (InstrumentMemento)simulation.CreateInstrument().Memento;

            var configuration = new JObject();
            // The true flag writes the trigger settings into the empty JObject, so its properties,
            // in order, are the names the settings write.
            memento.TriggerSettings.ExchangeConfiguration(new ConfigurationLexicon(), configuration, true);

            Assert.Equal(new[] { "Trigger Mode", "Start Trigger Settings", "Reference Trigger Settings" }, configuration.Properties().Select(p => p.Name));
            Assert.Equal(0.0005, memento.Throughput);
            Assert.True(memento.CanAddChannel);
        }

        [Fact]
        public void CompositeCapabilitiesQualifyTerminalsAndRouteToTheOwningDevices()
        {
            var chassis = new SimulatedDevice.SimulatedDevice("cDAQ1", 0);
            // Dev1, the chassis and its module make three devices; the chassis, built with 0, adds
            // no sources, so the voltage source list is Dev1's four channels followed by the
            // module's two.
            var module = new SimulatedDevice.SimulatedDevice("cDAQ1Mod1", 2, "cDAQ1") { SupportsTimeTriggers = false };
            var simulation = new Simulation(new SimulatedDevice.SimulatedDevice("Dev1"), chassis, module);
            var capabilities = simulation.Capabilities();

            // Terminals come back with a leading slash and the device name.
            Assert.Equal(new[] { "/Dev1/PFI0", "/Dev1/PFI1", "/Dev1/PFI2", "/Dev1/PFI3" }, capabilities.GetSupportedDigitalStartTerminals(new[] { "Dev1/ai0" }));
            Assert.False(capabilities.SupportsTimeTriggers(new[] { "Dev1/ai0" }));
            Assert.True(capabilities.SupportsTimeTriggers(new[] { "cDAQ1Mod1/ai0" }));
            Assert.Equal(new[] { "Dev1/ai0", "Dev1/ai1", "Dev1/ai2", "Dev1/ai3", "cDAQ1Mod1/ai0", "cDAQ1Mod1/ai1" }, capabilities.GetSupportedSourcesForSensorType(SensorType.Voltage));
        }

        [Fact]
        public void DigitalEdgeStartTriggerReachesTheDeviceAndIsQueriedBack_WithHostChannels()
        {
            var simulation = new Simulation();
            simulation.CreateInstrument();
            // The settings are configured once with the default trigger type, then configured
            // again after each change, so the driver always receives the latest values.
            var settings = new Triggers.Internal.Start.TriggerSettings(simulation.Capabilities());
            var channels = new IChannel[] { new HostChannel("Voltage 0", "Dev1/ai0") };
            settings.Configure(simulation.Driver, channels);

            settings.TriggerType.CurrentValue = TriggerType.DigitalEdge;
            settings.Configure(simulation.Driver, channels);
            // Source and edge are set only after the configure that switched to digital edge; the
            // cast below succeeds only while the digital edge configuration is the active one.
            settings.TriggerSource.CurrentValue = "/Dev1/PFI2";
            var configuration = (Triggers.Digital.Edge.Internal.TriggerConfiguration)settings.ActiveTriggerConfiguration;
            configuration.TriggerEdgeAttribute.CurrentValue = Triggers.TriggerEdge.Falling;
            settings.Configure(simulation.Driver, channels);

            // Reads the trigger directly from the simulated driver's start trigger operations, not
            // from the settings, to show that the configured values reached the driver.
            var device = (SimulatedTriggerOperations)simulation.Driver.StartTriggerOperations;
            device.QueryTrigger(TriggerType.DigitalEdge, out var parameters);
            var edge = Assert.IsType<Triggers.Digital.Edge.TriggerParameters>(parameters);
            Assert.Equal(("/Dev1/PFI2", Triggers.TriggerEdge.Falling), (edge.Source, edge.Edge));

            // The local values are changed and then Query is called; Query must overwrite them
            // with what the driver holds, PFI2 and falling.
            settings.TriggerSource.CurrentValue = "/Dev1/PFI1";
            configuration.TriggerEdgeAttribute.CurrentValue = Triggers.TriggerEdge.Rising;
            settings.Query(simulation.Driver, channels);
            Assert.Equal(("/Dev1/PFI2", Triggers.TriggerEdge.Falling), (settings.TriggerSource.CurrentValue, configuration.TriggerEdgeAttribute.CurrentValue));
        }

        [Fact]
        public void OperationsClearTheDriverForRemovedChannelsTheForceFlagAndAfterAFailure()
        {
            var simulation = new Simulation();
            var memento = (InstrumentMemento)simulation.CreateInstrument().Memento;
            // Uses the Simulation's own driver factory and driver, so the operations act on the
            // same simulated driver the instrument was created with.
            var operations = new InstrumentOperations(simulation.DriverFactory, simulation.Driver, new InstrumentNotificationCollection());

            memento.Timing.SampleRate.CurrentValue = 1e6;
            // A 1 MHz rate throws, and after that failure ShouldClearConfiguration is true even
            // for an update that gives no other reason.
            Assert.Throws<ArgumentOutOfRangeException>(() => operations.UpdateConfiguration(memento, new UpdateInformation()));
            Assert.True(operations.ShouldClearConfiguration(new UpdateInformation()));
            memento.Timing.SampleRate.CurrentValue = 1e3;
            operations.UpdateConfiguration(memento, new UpdateInformation());
            // After a successful update, a plain synchronize needs no clear, but a removed channel
            // needs one, and so does the force-from-scratch flag even when combined with
            // synchronize.
            Assert.False(operations.ShouldClearConfiguration(new UpdateInformation { UpdateBehaviorFlags = UpdateBehavior.Synchronize }));
            Assert.True(operations.ShouldClearConfiguration(new UpdateInformation { RemovedChannels = new IChannel[] { new HostChannel("a", "Dev1/ai0") } }));
            Assert.True(operations.ShouldClearConfiguration(new UpdateInformation { UpdateBehaviorFlags = UpdateBehavior.ForceConfigurationOfDriverFromScratch | UpdateBehavior.Synchronize }));
        }

        [Fact]
        public void ConfigurationFilesNameTheFunctionAndRoundTripTheLinearScale()
        {
            var lexicon = new ConfigurationLexicon();
            // GetFunction reads the function from a Sensor Type entry or from a Function entry.
            Assert.Equal("Thermocouple", lexicon.GetFunction(new JObject { ["Sensor Type"] = "Thermocouple" }));
            Assert.Equal("Voltage", lexicon.GetFunction(new JObject { ["Function"] = "Voltage" }));

            var simulation = new Simulation();
            var scale = new ScaleConfiguration(simulation.Capabilities());
            scale.Slope.CurrentValue = 2.5;
            scale.YIntercept.CurrentValue = -1;
            var file = new JObject();
            // True writes the scale into file; the false call below reads it back into a fresh
            // configuration.
            lexicon.ExchangeConfiguration(file, lexicon.ScaleConfiguration, scale, true);

            var loaded = new ScaleConfiguration(simulation.Capabilities());
            lexicon.ExchangeConfiguration(file, lexicon.ScaleConfiguration, loaded, false);
            Assert.Equal((2.5, -1.0), (loaded.Slope.CurrentValue, loaded.YIntercept.CurrentValue));

            // A negative slope keeps its sign and swaps the ends of the range: 0..5 becomes -11..-1.
            loaded.Slope.CurrentValue = -2;
            double minimum = 0, maximum = 5;
            // Traced with slope -2 and intercept -1: 0 maps to -1 and 5 maps to -11, so the two
            // ends are swapped back into ascending order.
            loaded.UpdateRange(ref minimum, ref maximum);
            Assert.Equal((-11.0, -1.0), (minimum, maximum));
        }

        [Fact]
        public void ReferenceTriggerAsksForFiniteSamplesTwiceThePretrigger()
        {
            // A pretrigger of 500 gives NSamples mode with 1000 samples, whereas the start-trigger
            // constraints leave the timing mode null.
            var constraints = AutoManageTimingConstraints.CreateReferenceTriggerTimingConstraints(500);

            Assert.Equal(Timing.TimingMode.NSamples, constraints.RequiredTimingMode);
            Assert.Equal(1000, constraints.RequiredSampleCount);
            Assert.Null(AutoManageTimingConstraints.CreateStartTriggerTimingConstraints().RequiredTimingMode);
        }

        [Fact]
        public void VoltageSensorDefaultsExcitationOnTheDevice()
        {
            var simulation = new Simulation();
            // The cast fails if the simulation gives a capabilities type other than
            // Voltage.ISensorCapabilities for Dev1/ai1.
            var capabilities = (Voltage.ISensorCapabilities)simulation.Capabilities().CapabilitiesForSensorType(SensorType.Voltage, "Dev1/ai1");

            Assert.Equal(0.0001, capabilities.GetDefaultInternalExcitationValue("Dev1/ai1"));
        }
    }
}
