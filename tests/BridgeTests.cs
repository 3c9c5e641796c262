using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Bridge;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.SimulatedDevice;
using Xunit;
using Custom = NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Custom;
using LoadCell = NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell;
using Strain = NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Strain;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Tests
{
    public class BridgeTests
    {
        private const string Source = "Dev1/ai0", OtherSource = "Dev2/ai0";
        private static readonly SimulatedDevice.SimulatedDevice Device = new SimulatedDevice.SimulatedDevice();
        private static readonly ChannelParametersWithExcitation Channel = new ChannelParametersWithExcitation("Bridge", true, Source, TerminalConfiguration.Differential, Coupling.DC, ExcitationSource.Internal);
        private static readonly ExcitationSource[] ExternalOnly = { ExcitationSource.External };
        private static readonly double[] Voltages = { 0, 3.3 };

        private static T Capabilities<T>(SensorType sensorType) => (T)Device.CapabilitiesForSensorType(sensorType, Source);

        private static IRange LargestDeviceRange(ISensorParameters sensorParameters)
            => ((ISourceCapabilities)Device.CapabilitiesForSource(Source)).RangesForSensor(Channel, sensorParameters).Last();

        [Fact]
        public void SensorManagerFindsTheFiveBridgeFactories()
        {
            var factories = typeof(ISensorFactory).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(ISensorFactory).IsAssignableFrom(t) && t.Namespace.Contains(".Bridge.")).ToList();

            Assert.Equal(new[] { "Custom", "Force", "Pressure", "Strain", "Torque" }, factories.Select(t => t.Namespace.Split('.').Reverse().ElementAt(1)).OrderBy(n => n));
            Assert.All(factories, t => Assert.NotNull(t.GetConstructor(System.Type.EmptyTypes)));
        }

        [Theory]
        [InlineData(SensorType.CustomVoltageExcitation)]
        [InlineData(SensorType.BridgeStrainGage)]
        [InlineData(SensorType.BridgeForce)]
        [InlineData(SensorType.BridgePressure)]
        [InlineData(SensorType.BridgeTorque)]
        public void BridgeCapabilitiesDefaultToTheFirstChoicesAndAskTheSourceForShunts(SensorType sensorType)
        {
            var capabilities = Capabilities<Bridge.ISensorCapabilities>(sensorType);
            var sensorParameters = new Bridge.SensorParameters(sensorType);

            // The device lists 0 V first: the default is the first voltage that excites.
            Assert.Equal(3.3, capabilities.GetDefaultExcitationVoltage(Source));
            Assert.Equal(capabilities.GetSupportedBridgeConfigurations(Source).First(), capabilities.GetDefaultBridgeConfiguration(Source));
            Assert.Equal(ExcitationSource.Internal, capabilities.GetDefaultExcitationSource(Source));
            Assert.True(capabilities.SupportsShuntCalibration(Source));
            Assert.Equal(new[] { 50e3, 100e3 }, capabilities.GetSupportedShuntCalibrationResistances(Device, Source, sensorParameters));
            Assert.Equal(new[] { ShuntCalibrationSource.Internal, ShuntCalibrationSource.External }, capabilities.GetSupportedShuntCalibrationSources(Device, Source, sensorParameters));
        }

        [Fact]
        public void CustomBridgeScalesByExcitationAndRoutesEachSourceToItsDevice()
        {
            var defaults = Custom.SensorCapabilities.DefaultSensorParameters;
            var externalOnly = new Custom.SensorCapabilities(new[] { OtherSource }, new[] { Units.VoltsPerVolt }, new[] { BridgeConfiguration.HalfBridge }, ExternalOnly, Voltages, false, null, null);
            var composite = new Custom.Internal.CompositeSensorCapabilities(new AnalogInput.ISensorCapabilities[] { externalOnly, Capabilities<Custom.SensorCapabilities>(SensorType.CustomVoltageExcitation) });

            Assert.True(defaults.UseExcitationForScaling);
            Assert.Equal((SensorType.CustomVoltageExcitation, BridgeConfiguration.FullBridge, 1.0, ShuntCalibrationSelect.B, 1e6), (defaults.SensorType, defaults.BridgeConfiguration, defaults.GainAdjustment, defaults.ShuntCalibrationSelect, defaults.ShuntCalibrationResistance));
            Assert.Equal(double.NaN, defaults.ExcitationVoltage);
            // Without internal excitation the default is the external 2.5 V.
            Assert.Equal((3.3, BridgeConfiguration.FullBridge), (composite.GetDefaultExcitationVoltage(Source), composite.GetDefaultBridgeConfiguration(Source)));
            Assert.Equal((Bridge.SensorCapabilities.DefaultExternalExcitationVoltage, BridgeConfiguration.HalfBridge, false), (composite.GetDefaultExcitationVoltage(OtherSource), composite.GetDefaultBridgeConfiguration(OtherSource), composite.SupportsShuntCalibration(OtherSource)));
            var maximum = composite.GetMaximumRange(Device, Channel, defaults);
            Assert.Equal((LargestDeviceRange(defaults).Maximum, Units.VoltsPerVolt), (maximum.Maximum, maximum.Units));
        }

        [Fact]
        public void StrainGageDefaultsToAQuarterBridgeOnTheSourcesCompletionResistor()
        {
            var defaults = Strain.SensorCapabilities.DefaultSensorParameters;
            var other = new Strain.SensorCapabilities(new[] { OtherSource }, new[] { Units.Strain }, new[] { BridgeConfiguration.FullBridgeI }, ExternalOnly, Voltages, false, null, null, 1000);
            var composite = new Strain.Internal.CompositeSensorCapabilities(new AnalogInput.ISensorCapabilities[] { other, Capabilities<Strain.SensorCapabilities>(SensorType.BridgeStrainGage) });

            Assert.Equal((SensorType.BridgeStrainGage, 2.0, 350.0, 0.3, 0.0), (defaults.SensorType, defaults.GageFactor, defaults.GageResistance, defaults.PoissonRatio, defaults.LeadResistance));
            Assert.Equal((BridgeConfiguration.QuarterBridgeI, 120.0), (composite.GetDefaultBridgeConfiguration(Source), composite.GetDefaultGageResistance(Source)));
            Assert.Equal((BridgeConfiguration.FullBridgeI, 1000.0), (composite.GetDefaultBridgeConfiguration(OtherSource), composite.GetDefaultGageResistance(OtherSource)));
            var maximum = composite.GetMaximumRange(Device, Channel, defaults);
            Assert.Equal((LargestDeviceRange(defaults).Maximum, Units.Strain), (maximum.Maximum, maximum.Units));
        }

        [Theory]
        [InlineData(SensorType.BridgeForce, 0.004, Units.Newtons)]
        [InlineData(SensorType.BridgePressure, 0.02, Units.Pascals)]
        [InlineData(SensorType.BridgeTorque, 0.001, Units.NewtonMeters)]
        public void LoadCellDefaultsToItsTypesSensitivityOnAFullBridge(SensorType sensorType, double sensitivity, Units units)
        {
            var defaults = LoadCell.SensorCapabilities.GetDefaultSensorParameters(sensorType);
            var capabilities = Capabilities<LoadCell.SensorCapabilities>(sensorType);
            var other = new LoadCell.SensorCapabilities(new[] { OtherSource }, new[] { units }, new[] { BridgeConfiguration.FullBridge }, ExternalOnly, Voltages, false, null, null, 1000);
            var composite = new LoadCell.Internal.CompositeSensorCapabilities(new AnalogInput.ISensorCapabilities[] { other, capabilities });

            Assert.Equal((sensorType, sensitivity, 350.0, 1.0), (defaults.SensorType, defaults.RatiometricSensitivity, defaults.NominalBridgeResistance, defaults.GainAdjustment));
            Assert.Equal((units, BridgeConfiguration.FullBridge), (capabilities.Units.First(), Assert.Single(capabilities.GetSupportedBridgeConfigurations(Source))));
            Assert.Equal((350.0, 1000.0), (composite.GetDefaultBridgeResistance(Source), composite.GetDefaultBridgeResistance(OtherSource)));
            Assert.Equal(LargestDeviceRange(defaults).Maximum, composite.GetMaximumRange(Device, Channel, defaults).Maximum);
        }
    }
}
