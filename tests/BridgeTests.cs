/*
 * Checks bridge sensor capabilities, both read straight from a simulated device and through
 * composites. Each composite joins the device's capabilities for Dev1/ai0 with hand-built
 * capabilities for Dev2/ai0. Each composite test asks for defaults on both sources, so a composite
 * that routed a source to the wrong member would return the other member's voltage, configuration,
 * gage resistance or bridge resistance. The hand-built members all offer external excitation only,
 * over the voltage list {0, 3.3}.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Bridge;
using NationalInstruments.InstrumentFramework.SimulatedDevice;
using Xunit;
using Custom = NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Custom;
using LoadCell = NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell;
using Strain = NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Strain;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Tests
{
    public class BridgeTests
    {
        /// <summary>
        /// Source belongs to the simulated device, while OtherSource appears only in hand-built
        /// capabilities, so an answer for OtherSource shows that the composite reached the second
        /// member.
        /// </summary>
        private const string Source = "Dev1/ai0", OtherSource = "Dev2/ai0";
        /// <summary>
        /// The tests here share this static simulated device and only read capabilities from it.
        /// </summary>
        private static readonly SimulatedDevice.SimulatedDevice Device = new SimulatedDevice.SimulatedDevice();
        private static readonly ExcitationSource[] ExternalOnly = { ExcitationSource.External };
        private static readonly double[] Voltages = { 0, 3.3 };

        /// <summary>
        /// Casts the device's capabilities for Source to the requested type; if T does not match
        /// what the device returns, the cast throws and the test fails.
        /// </summary>
        private static T Capabilities<T>(SensorType sensorType) => (T)Device.CapabilitiesForSensorType(sensorType, Source);

        [Theory]
        [InlineData(SensorType.CustomVoltageExcitation)]
        public void BridgeCapabilitiesDefaultToInternalExcitationAtTheFirstVoltageThatExcites(SensorType sensorType)
        {
            var capabilities = Capabilities<Bridge.ISensorCapabilities>(sensorType);

            // The device lists 0 V first: the default is the first voltage that excites.
            Assert.Equal(3.3, capabilities.GetDefaultExcitationVoltage(Source));
            Assert.Equal(ExcitationSource.Internal, capabilities.GetDefaultExcitationSource(Source));
        }

        [Fact]
        public void CustomBridgeRoutesEachSourceToItsDevice()
        {
            var externalOnly = new Custom.SensorCapabilities(new[] { OtherSource }, new[] { Units.VoltsPerVolt }, new[] { BridgeConfiguration.HalfBridge }, ExternalOnly, Voltages, false, null, null);
            // The external-only member is listed first, so a composite that answered every source
            // from its first member would fail the Source assertions.
            var composite = new Custom.Internal.CompositeSensorCapabilities(new AnalogInput.ISensorCapabilities[] { externalOnly, Capabilities<Custom.SensorCapabilities>(SensorType.CustomVoltageExcitation) });

            // Without internal excitation the default is the external 2.5 V.
            Assert.Equal((3.3, BridgeConfiguration.FullBridge), (composite.GetDefaultExcitationVoltage(Source), composite.GetDefaultBridgeConfiguration(Source)));
            // OtherSource's member has external excitation only, so its voltage default is the
            // shared external constant rather than a value from its own voltage list.
            Assert.Equal((Bridge.SensorCapabilities.DefaultExternalExcitationVoltage, BridgeConfiguration.HalfBridge, false), (composite.GetDefaultExcitationVoltage(OtherSource), composite.GetDefaultBridgeConfiguration(OtherSource), composite.SupportsShuntCalibration(OtherSource)));
        }

        [Fact]
        public void StrainGageDefaultsToAQuarterBridgeOnTheSourcesCompletionResistor()
        {
            // The trailing 1000 is the value the composite must return as OtherSource's default
            // gage resistance.
            var other = new Strain.SensorCapabilities(new[] { OtherSource }, new[] { Units.Strain }, new[] { BridgeConfiguration.FullBridgeI }, ExternalOnly, Voltages, false, null, null, 1000);
            var composite = new Strain.Internal.CompositeSensorCapabilities(new AnalogInput.ISensorCapabilities[] { other, Capabilities<Strain.SensorCapabilities>(SensorType.BridgeStrainGage) });

            Assert.Equal((BridgeConfiguration.QuarterBridgeI, 120.0), (composite.GetDefaultBridgeConfiguration(Source), composite.GetDefaultGageResistance(Source)));
            Assert.Equal((BridgeConfiguration.FullBridgeI, 1000.0), (composite.GetDefaultBridgeConfiguration(OtherSource), composite.GetDefaultGageResistance(OtherSource)));
        }

        [Theory]
        [InlineData(SensorType.BridgeForce, Units.Newtons)]
        public void LoadCellBridgeResistanceComesFromTheMemberThatOwnsTheSource(SensorType sensorType, Units units)
        {
            var capabilities = Capabilities<LoadCell.SensorCapabilities>(sensorType);
            // Built like the strain member: its final 1000 is read back as OtherSource's default
            // bridge resistance, against the device's 350 for Source.
            var other = new LoadCell.SensorCapabilities(new[] { OtherSource }, new[] { units }, new[] { BridgeConfiguration.FullBridge }, ExternalOnly, Voltages, false, null, null, 1000);
            var composite = new LoadCell.Internal.CompositeSensorCapabilities(new AnalogInput.ISensorCapabilities[] { other, capabilities });

            Assert.Equal((350.0, 1000.0), (composite.GetDefaultBridgeResistance(Source), composite.GetDefaultBridgeResistance(OtherSource)));
        }
    }
}
