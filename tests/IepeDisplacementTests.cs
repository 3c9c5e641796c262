/*
 * Tests IEPE sensors (accelerometer, dynamic force and microphone) and displacement sensors (LVDT
 * and eddy-current probe) against a simulated device. Maximum ranges are checked as a 5 V limit
 * divided by the sensor's sensitivity and then converted into the requested units. The composite
 * tests pair the device's Dev1/ai0 member with a hand-built Dev2 member, to show that each source
 * is answered by the member that lists it.
 */
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.SimulatedDevice;
using Xunit;
using Displacement = NationalInstruments.InstrumentFramework.AnalogInput.Displacement;
using Eddy = NationalInstruments.InstrumentFramework.AnalogInput.EddyCurrentProximityProbe;
using Iepe = NationalInstruments.InstrumentFramework.AnalogInput.Iepe;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Tests
{
    public class IepeDisplacementTests
    {
        /// <summary>
        /// An instance field, so xUnit gives each test its own simulated device.
        /// </summary>
        private readonly SimulatedDevice.SimulatedDevice device = new SimulatedDevice.SimulatedDevice();

        [Fact]
        public void AccelerometerTakesTheWidestRangeInItsUnitsAndTheLargestCurrentOfTheSource()
        {
            var capabilities = (Iepe.Accelerometer.SensorCapabilities)device.CapabilitiesForSensorType(SensorType.Accelerometer, "Dev1/ai0");
            // Excitation here is internal at 0.004 A; the current checks below ask the
            // capabilities for the source rather than reading this value.
            var channel = new Iepe.ChannelParameters("a", true, "Dev1/ai0", TerminalConfiguration.Differential, Coupling.AC, ExcitationSource.Internal, 0.004);
            var sensor = new Iepe.Accelerometer.SensorParameters(-1, 1, Units.MetersPerSecondSquared, 100, Units.MilliVoltsPerGravity);

            // 5 V at 100 mV/g is 50 g.
            Assert.Equal(50 * 9.80665, capabilities.GetMaximumRange(device, channel, sensor).Maximum, 9);
            Assert.Equal(0.004, capabilities.GetDefaultIepeExcitationCurrentValue(device, "Dev1/ai0", sensor));
            // Per the test name, the default is the largest current the source offers, and the
            // minimum here is 2 mA.
            Assert.Equal(0.002, capabilities.GetMinimumIepeExcitationCurrentValue(device, "Dev1/ai0", sensor));
        }

        [Fact]
        public void DynamicForceDefaultSensitivityIsInMillivoltsPerNewton()
        {
            var defaults = Iepe.DynamicForce.SensorCapabilities.DefaultSensorParameters;
            var capabilities = (Iepe.DynamicForce.SensorCapabilities)device.CapabilitiesForSensorType(SensorType.DynamicForce, "Dev1/ai0");
            // Sensitivity and its units come from DefaultSensorParameters, so a change to those
            // defaults changes the expected maximum.
            var sensor = new Iepe.DynamicForce.SensorParameters(-1, 1, Units.Newtons, defaults.Sensitivity, defaults.SensitivityUnits);
            var channel = new Iepe.ChannelParameters("f", true, "Dev1/ai0", TerminalConfiguration.Differential, Coupling.AC, ExcitationSource.Internal, 0.004);

            // 5 V at 2.25 mV/N is about 2222 N.
            Assert.Equal(5 / 2.25e-3, capabilities.GetMaximumRange(device, channel, sensor).Maximum, 6);
        }

        [Theory]
        [InlineData("Dev1/ai0", new[] { 0.002, 0.004 }, 20e3)]
        [InlineData("Dev2/ai1", new[] { 0.004, 0.01 }, 10e3)]
        public void MicrophoneCompositeAsksTheMemberThatOwnsTheSource(string source, double[] currents, double bandwidth)
        {
            // The initializer sets the bandwidth to 10 kHz, which the test tells apart from the
            // device member's 20 kHz.
            var second = new Iepe.Microphone.SensorCapabilities(new[] { "Dev2/ai1" }, new[] { Units.Pascals }, new[] { ExcitationSource.Internal }, new[] { 0.004, 0.01 }) { SensorBandwidth = 10e3 };
            // The device member is listed first, so the Dev2/ai1 row fails if the composite
            // answers from the first member instead of the owning one.
            var composite = new Iepe.Microphone.Internal.CompositeSensorCapabilities(new[] { device.CapabilitiesForSensorType(SensorType.Microphone, "Dev1/ai0"), second });

            Assert.Equal(currents, composite.GetSupportedIepeExcitationCurrentValues(source));
            Assert.Equal(bandwidth, composite.GetSensorBandwidth(source));
        }

        [Theory]
        [InlineData(SensorType.Lvdt, Units.Millimeters, 1000 / 30.0)]
        public void DisplacementDefaultsReachTheirRangeAtTheLargestInternalExcitation(SensorType sensorType, Units units, double maximum)
        {
            var defaults = Displacement.SensorCapabilities.GetDefaultSensorParameters(sensorType);
            var capabilities = (Displacement.SensorCapabilities)device.CapabilitiesForSensorType(sensorType, "Dev1/ai0");
            double voltage = capabilities.GetDefaultExcitationVoltage("Dev1/ai0");
            // At the default 3 V excitation, 50 mV/V gives 0.15 V per millimetre, and 5 V / 0.15
            // V/mm = 33.33 mm, the expected 1000/30.
            var sensor = new Displacement.SensorParameters(sensorType, -1, 1, units, voltage, defaults.ExcitationFrequency, defaults.ExcitationWireMode, defaults.RatiometricSensitivity);
            var channel = new ChannelParametersWithExcitation("d", true, "Dev1/ai0", TerminalConfiguration.Differential, Coupling.DC, ExcitationSource.Internal);

            // 5 V over 50 mV/V per unit at 3 V.
            Assert.Equal(maximum, capabilities.GetMaximumRange(device, channel, sensor).Maximum, 9);
        }

        [Theory]
        [InlineData("Dev1/ai0", ExcitationSource.Internal, 3)]
        [InlineData("Dev2/ai0", ExcitationSource.External, Displacement.SensorCapabilities.DefaultExcitationVoltage)]
        public void DisplacementCompositeTakesTheExcitationDefaultsOfTheSourcesMember(string source, ExcitationSource excitationSource, double voltage)
        {
            // This member lists 2.0 V, yet the test expects DefaultExcitationVoltage as its
            // external default rather than a value from that list.
            var external = new Displacement.SensorCapabilities(new[] { "Dev2/ai0" }, new[] { Units.Millimeters }, new[] { ExcitationSource.External }, new[] { 2.0 }, new[] { ExcitationWireMode.SixWire });
            var composite = new Displacement.Internal.CompositeSensorCapabilities(new[] { device.CapabilitiesForSensorType(SensorType.Lvdt, "Dev1/ai0"), external });

            Assert.Equal((excitationSource, voltage), (composite.GetDefaultExcitationSource(source), composite.GetDefaultExcitationVoltage(source)));
        }

        [Fact]
        public void EddyCurrentProbeDefaultsToTenthOfAVoltPerMillimeterWhichTheDeviceRangesInInches()
        {
            var defaults = Eddy.SensorCapabilities.DefaultSensorParameters;
            var capabilities = (Eddy.SensorCapabilities)device.CapabilitiesForSensorType(SensorType.EddyCurrentProximityProbe, "Dev1/ai0");
            var sensor = new Eddy.SensorParameters(-1, 1, Units.Inches, defaults.Sensitivity, defaults.SensitivityUnits);
            // 50 mm divided by 25.4 mm per inch gives about 1.9685 inches, compared to nine
            // decimal places.
            var channel = new ChannelParameters("e", true, "Dev1/ai0", TerminalConfiguration.Differential, Coupling.DC);

            // 5 V at 100 mV/mm is 50 mm.
            Assert.Equal(50 / 25.4, capabilities.GetMaximumRange(device, channel, sensor).Maximum, 9);
        }
    }
}
