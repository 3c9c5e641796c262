/*
 * Tests RTD, thermistor and thermocouple composites. Each hand-built Dev2/ai0 member works in
 * Celsius and ranges from 0 to 100 °C. The MaximumRange helper always queries Dev1 with a fixed
 * channel on Dev1/ai1, and the range comes back in the units of the sensor parameters. Where a
 * unit conversion is involved, the results are rounded to nine decimals before comparing.
 */
using System;
using Xunit;
using Device = NationalInstruments.InstrumentFramework.SimulatedDevice.SimulatedDevice;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Tests
{
    /// <summary>
    /// Each composite joins the simulated Dev1's capabilities for Dev1/ai1 with other capabilities
    /// for Dev2/ai0, so each answer shows which member it came from.
    /// </summary>
    public class TemperatureTests
    {
        /// <summary>
        /// Static and shared by the tests; it supplies the Dev1/ai1 members and answers the device
        /// queries made inside MaximumRange.
        /// </summary>
        private static readonly Device Dev1 = new Device();
        private static readonly string[] Dev2 = { "Dev2/ai0" };
        private static readonly Units[] Celsius = { Units.DegreesCelsius };
        /// <summary>
        /// The range of the hand-built members; a maximum range of 0..100 for Dev1/ai1 would show
        /// that the wrong member answered.
        /// </summary>
        private static readonly IRange DefaultRange = RangeFactory.CreateDoubleRange(0, 100, Units.DegreesCelsius);

        private static AnalogInput.ISensorCapabilities Dev1Capabilities(SensorType sensorType) => Dev1.CapabilitiesForSensorType(sensorType, "Dev1/ai1");

        /// <summary>
        /// Takes a method group such as composite.GetMaximumRange, so each test reuses the same
        /// Dev1/ai1 channel.
        /// </summary>
        private static IRange MaximumRange(Func<IDeviceCapabilities, IChannelParameters, ISensorParameters, IRange> getMaximumRange, ISensorParameters sensorParameters)
            => getMaximumRange(Dev1, new ChannelParameters("T0", true, "Dev1/ai1", TerminalConfiguration.Differential, Coupling.DC), sensorParameters);

        [Fact]
        public void RtdCompositeAsksTheMemberOwningTheSource()
        {
            var composite = new Rtd.Internal.CompositeSensorCapabilities(new[] { Dev1Capabilities(SensorType.Rtd), new Rtd.SensorCapabilities(Dev2, Celsius,
                new[] { ResistanceConnectionType.FourWire }, new[] { ExcitationSource.External }, new[] { RtdType.Custom }, new[] { 0.002 }, DefaultRange) });

            Assert.Equal(new[] { ResistanceConnectionType.ThreeWire, ResistanceConnectionType.FourWire }, composite.GetSupportedResistanceConnectionTypes("Dev1/ai1"));
            Assert.Equal(new[] { ExcitationSource.Internal, ExcitationSource.External }, composite.GetSupportedExcitationSources("Dev1/ai1"));
            Assert.Equal(new[] { 0.0001, 0.0005, 0.001 }, composite.GetSupportedInternalExcitationValues("Dev1/ai1"));
            Assert.Equal(new[] { RtdType.Custom }, composite.GetSupportedRtdTypes("Dev2/ai0"));
            Assert.Equal(new[] { 0.002 }, composite.GetSupportedInternalExcitationValues("Dev2/ai0"));

            // The source's last (widest) range, -200 to 850 °C, in the parameters' units.
            var range = MaximumRange(composite.GetMaximumRange, new Rtd.SensorParameters(0, 100, Units.DegreesFahrenheit,
                ResistanceConnectionType.FourWire, 0.001, RtdType.Pt3851, 100, 0, 0, 0));
            // Converted as -200 × 9/5 + 32 = -328 and 850 × 9/5 + 32 = 1562; the rounding absorbs
            // the floating-point error of the conversion.
            Assert.Equal((-328.0, 1562.0, Units.DegreesFahrenheit), (Math.Round(range.Minimum, 9), Math.Round(range.Maximum, 9), range.Units));
        }

        [Fact]
        public void ThermistorExcitationFollowsItsTypeAndItsCompositeJoinsTheMembersListingTheSource()
        {
            var composite = new Thermistor.Internal.CompositeSensorCapabilities(new[] { Dev1Capabilities(SensorType.Thermistor), new Thermistor.SensorCapabilities(Dev2, Celsius,
                new[] { ResistanceConnectionType.ThreeWire }, new[] { ExcitationSource.External }, new[] { ExcitationSource.External }, DefaultRange) });

            // On the same source, current excitation allows internal and external sources while
            // voltage excitation allows only internal, so the type argument must reach the member.
            Assert.Equal(new[] { ExcitationSource.Internal, ExcitationSource.External }, composite.GetSupportedExcitationSources("Dev1/ai1", ThermistorExcitationType.Current));
            Assert.Equal(new[] { ExcitationSource.Internal }, composite.GetSupportedExcitationSources("Dev1/ai1", ThermistorExcitationType.Voltage));
            // The default excitation value also changes with the type: 150 µA for current and 2.5
            // V for voltage.
            Assert.Equal((0.00015, 2.5), (composite.GetDefaultExcitationValue("Dev1/ai1", ThermistorExcitationType.Current), composite.GetDefaultExcitationValue("Dev1/ai1", ThermistorExcitationType.Voltage)));
            Assert.Equal(new[] { ResistanceConnectionType.ThreeWire }, composite.GetSupportedResistanceConnectionTypes("Dev2/ai0"));
            // Dev3/ai0 belongs to no member, and here the composite answers with an empty list
            // instead of throwing.
            Assert.Empty(composite.GetSupportedResistanceConnectionTypes("Dev3/ai0"));

            var range = MaximumRange(composite.GetMaximumRange, new Thermistor.SensorParameters(0, 100, Units.Kelvins,
                ResistanceConnectionType.FourWire, ThermistorExcitationType.Voltage, 2.5, 5000, 0, 0, 0));
            // 193.15 K and 423.15 K are -80 °C and 150 °C, each plus 273.15.
            Assert.Equal((193.15, 423.15, Units.Kelvins), (Math.Round(range.Minimum, 9), Math.Round(range.Maximum, 9), range.Units));
        }

        [Fact]
        public void ThermocoupleCompositeAsksTheMemberOwningTheSource()
        {
            var composite = new Thermocouple.Internal.CompositeSensorCapabilities(new[] { Dev1Capabilities(SensorType.Thermocouple),
                new Thermocouple.SensorCapabilities(Dev2, Celsius, new[] { Thermocouple.ThermocoupleType.K }, new[] { CjcSource.BuiltIn }, DefaultRange) });

            // Dev1/ai1's member offers three CJC sources, whereas the Dev2 member lists only
            // built-in.
            Assert.Equal(new[] { CjcSource.BuiltIn, CjcSource.Constant, CjcSource.Sensor }, composite.GetSupportedCjcSources("Dev1/ai1"));
            Assert.Equal(new[] { CjcSource.BuiltIn }, composite.GetSupportedCjcSources("Dev2/ai0"));

            // The widest range is the one of the thermocouple type: -270 to 1372 °C for type K.
            var range = MaximumRange(composite.GetMaximumRange, new Thermocouple.SensorParameters(0, 100, Units.DegreesCelsius,
                Thermocouple.ThermocoupleType.K, CjcSource.Constant, 25, string.Empty));
            // Compared without rounding, since the range stays in Celsius and needs no conversion.
            Assert.Equal((-270.0, 1372.0, Units.DegreesCelsius), (range.Minimum, range.Maximum, range.Units));
        }
    }
}
