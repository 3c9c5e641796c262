/*
 * Builds a MEF catalog over the plug-in's assembly and checks that its container exports exactly
 * one IInstrumentFactory, whose name and description match the expected resource text. The using
 * declarations dispose the catalog and the container at the end of the test.
 */
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.AnalogInput;
using Xunit;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Tests
{
    public class DiscoveryTests
    {
        [Fact]
        public void HostFindsOneInstrumentFactoryNamedFromTheResources()
        {
            using var catalog = new AssemblyCatalog(typeof(InstrumentFactory).Assembly);
            using var container = new CompositionContainer(catalog);

            var factory = Assert.Single(container.GetExportedValues<IInstrumentFactory>());

            Assert.Equal("AnalogInput", factory.Name);
            Assert.Equal("Configures the task to measure voltage or current with a sensor.", factory.Description);
        }
    }
}
