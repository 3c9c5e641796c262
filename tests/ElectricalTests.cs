/*
 * Tests current, resistance, charge, charge-acceleration and four-wire acceleration capabilities.
 * Members returns a new list on each call, so a test can append a hand-built Dev3 member without
 * affecting the others. Maximum ranges are read for Dev2/ai1, and the shared Devices object
 * answers the device queries. AssertSymmetric checks the units and both ends of a range around
 * zero, allowing a relative error of one part in 10^12.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using Xunit;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Tests
{
    using SimulatedDevice = global::NationalInstruments.InstrumentFramework.SimulatedDevice.SimulatedDevice;

    /// <summary>
    /// The electrical sensors on two simulated devices: each composite holds the capabilities the
    /// devices give for Dev1/ai0 and Dev2/ai1, and asks the devices through the plug-in's composite
    /// device capabilities.
    /// </summary>
    public class ElectricalTests
    {
        /// <summary>
        /// Static and shared by every test; it supplies the members and also answers the device
        /// queries passed to GetMaximumRange and to the current shunt calls.
        /// </summary>
        private static readonly CompositeDeviceCapabilities Devices = new CompositeDeviceCapabilities(new DeviceManager(
            new SimulatedDevice("Dev1").CreateDeviceInformation(DeviceType.AnalogInput), new SimulatedDevice("Dev2", 2).CreateDeviceInformation(DeviceType.AnalogInput)));

        /// <summary>
        /// The list is built anew on each call and always holds Dev1/ai0's member followed by
        /// Dev2/ai1's.
        /// </summary>
        private static List<ISensorCapabilities> Members(SensorType sensorType) => new[] { "Dev1/ai0", "Dev2/ai1" }.Select(source => Devices.CapabilitiesForSensorType(sensorType, source)).ToList();

        /// <summary>
        /// Channel parameters with a fixed name, differential terminals and DC coupling; only the
        /// source varies.
        /// </summary>
        private static ChannelParameters On(string source) => new ChannelParameters("channel", true, source, TerminalConfiguration.Differential, Coupling.DC);

        private static void AssertSymmetric(double limit, Units units, IRange range)
        {
            Assert.Equal(units, range.Units);
            // The tolerance scales with the limit, for example 5e-20 for 5e-8 coulombs and 5e-8
            // for 5e4 picocoulombs.
            Assert.Equal(-limit, range.Minimum, limit * 1e-12);
            Assert.Equal(limit, range.Maximum, limit * 1e-12);
        }

        [Fact]
        public void CurrentShuntIsTheDevicesInternalResistorFirst()
        {
            var current = new Current.Internal.CompositeSensorCapabilities(Members(SensorType.Current));
            // Only the out value, the default shunt location, is checked.
            current.GetSupportedShuntLocations(Devices, "Dev2/ai1", out var location);
            Assert.Equal(ShuntLocation.Internal, location);
            // Dev1/ai1 is on a device, but no member of the composite holds it.
            Assert.Throws<InvalidOperationException>(() => current.GetDefaultShuntValue(Devices, "Dev1/ai1"));
        }

        [Fact]
        public void ResistanceDefaultsAreTheFirstOfTheListsOfTheMemberThatOwnsTheSource()
        {
            // Dev3 offers only four-wire, externally excited resistance.
            var members = Members(SensorType.Resistance);
            // The empty internal excitation list matches a source that has external excitation
            // only.
            members.Add(new Resistance.SensorCapabilities(new[] { "Dev3/ai0" }, new[] { Units.Ohms }, new[] { ResistanceConnectionType.FourWire }, new[] { ExcitationSource.External }, new double[0]));
            var resistance = new Resistance.Internal.CompositeSensorCapabilities(members);
            // Dev2/ai1 belongs to a device member, which lists all three connection types and
            // internal excitation values of 0.5 mA and 1 mA.
            Assert.Equal(new[] { ResistanceConnectionType.TwoWire, ResistanceConnectionType.ThreeWire, ResistanceConnectionType.FourWire }, resistance.GetSupportedResistanceConnectionTypes("Dev2/ai1"));
            Assert.Equal((ResistanceConnectionType.TwoWire, ExcitationSource.Internal), (resistance.GetDefaultResistanceConnectionType("Dev2/ai1"), resistance.GetDefaultExcitationSource("Dev2/ai1")));
            Assert.Equal((ResistanceConnectionType.FourWire, ExcitationSource.External), (resistance.GetDefaultResistanceConnectionType("Dev3/ai0"), resistance.GetDefaultExcitationSource("Dev3/ai0")));
            Assert.Equal(new[] { 0.0005, 0.001 }, resistance.GetSupportedInternalExcitationValues("Dev2/ai1"));
        }

        [Theory]
        [InlineData(Units.Coulombs, 5e-8)]
        [InlineData(Units.PicoCoulombs, 5e4)]
        public void ChargeMaximumRangeIsTheWidestInTheSensorsUnits(Units units, double limit)
        {
            var charge = new Charge.Internal.CompositeSensorCapabilities(Members(SensorType.Charge));
            // The -1..1 passed here is not the range expected back, only the units matter: 5e-8 C
            // is 5e4 pC, so both rows describe the same widest range.
            var parameters = new Charge.SensorParameters(-1, 1, units);
            AssertSymmetric(limit, units, charge.GetMaximumRange(Devices, On("Dev2/ai1"), parameters));
        }

        [Theory]
        [InlineData(Units.Gravity, 100, 50)]
        [InlineData(Units.MetersPerSecondSquared, 100, 50 * 9.80665)]
        public void AccelerationChargeMaximumRangeFollowsTheSensitivityAndTheUnits(Units units, double millivoltsPerGravity, double limit)
        {
            var acceleration = new AccelerationCharge.Internal.CompositeSensorCapabilities(Members(SensorType.AccelerationCharge));
            // At 100 mV/g the expected limit of 50 g corresponds to 5 V, and the metric row
            // converts it with standard gravity, 9.80665 m/s² per g.
            var parameters = new AccelerationCharge.SensorParameters(-1, 1, units, millivoltsPerGravity, Units.MilliVoltsPerGravity);
            AssertSymmetric(limit, units, acceleration.GetMaximumRange(Devices, On("Dev2/ai1"), parameters));
        }

        [Fact]
        public void AccelerationFourWireDefaultsComeFromTheMemberThatOwnsTheSource()
        {
            // Dev3 has no internal excitation.
            var members = Members(SensorType.AccelerationFourWire);
            members.Add(new AccelerationFourWire.SensorCapabilities(new[] { "Dev3/ai0" }, new[] { Units.Gravity }, new[] { ExcitationSource.External }, new double[0], new[] { Units.VoltsPerGravity }));
            var fourWire = new AccelerationFourWire.Internal.CompositeSensorCapabilities(members);
            Assert.Equal(new[] { ExcitationSource.Internal, ExcitationSource.External }, fourWire.GetSupportedExcitationSources("Dev2/ai1"));
            Assert.Equal(new[] { 2.5, 5 }, fourWire.GetSupportedExcitationVoltages("Dev2/ai1"));
            Assert.Equal(new[] { Units.MilliVoltsPerGravity, Units.VoltsPerGravity }, fourWire.GetSupportedSensitivityUnits("Dev2/ai1"));
            // With internal excitation the default is its last voltage; without, the external 2.5 V.
            Assert.Equal((ExcitationSource.Internal, 5.0, Units.MilliVoltsPerGravity), (fourWire.GetDefaultExcitationSource("Dev2/ai1"), fourWire.GetDefaultExcitationVoltage("Dev2/ai1"), fourWire.GetDefaultSensitivityUnits("Dev2/ai1")));
            Assert.Equal((ExcitationSource.External, 2.5, Units.VoltsPerGravity), (fourWire.GetDefaultExcitationSource("Dev3/ai0"), fourWire.GetDefaultExcitationVoltage("Dev3/ai0"), fourWire.GetDefaultSensitivityUnits("Dev3/ai0")));
            // At a sensitivity of 1 V/g the expected limit is 5 g, the same number as the 5 V used
            // in the other maximum-range checks.
            AssertSymmetric(5, Units.Gravity, fourWire.GetMaximumRange(Devices, On("Dev2/ai1"), new AccelerationFourWire.SensorParameters(-1, 1, Units.Gravity, 1, Units.VoltsPerGravity, 5, false)));
        }
    }
}
