using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.SimulatedDevice;

// The host's part: find the instrument factory through MEF, create the instrument on the
// simulated device, add two channels, apply the configuration, start, read once and print.
using var catalog = new AssemblyCatalog(typeof(InstrumentFactory).Assembly);
using var container = new CompositionContainer(catalog);
var factory = container.GetExportedValues<IInstrumentFactory>().Single();
Console.WriteLine($"Found {factory.Name}: {factory.Description}");

var deviceManager = new DeviceManager(new SimulatedDevice("Dev1").CreateDeviceInformation());
var instrument = factory.CreateInstrument(new InstrumentConstructorParameters(new SimulatedDriverFactory(), deviceManager));
instrument.AddChannel(new ChannelSpecification("Dev1/ai0"));
instrument.AddChannel(new ChannelSpecification("Dev1/ai1", SensorType.Voltage.ToString()));
instrument.UpdateConfiguration();
instrument.Start();
instrument.Execute();
foreach (var data in instrument.DataStore.GetDataItems())
    Console.WriteLine($"{data.Name}: {string.Join(", ", data.Waveform.Samples.Take(5).Select(s => s.ToString("G6")))} {data.Waveform.Units}");
instrument.Stop();
