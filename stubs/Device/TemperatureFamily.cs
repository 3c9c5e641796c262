// Stand-in for the DAQ driver and device (not a real driver): the simulated device's temperature
// inputs, RTD, thermistor and thermocouple.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.AnalogInput.Thermocouple;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    internal sealed class TemperatureFamily : SensorFamily
    {
        private static readonly Units[] TemperatureUnits = { Units.DegreesCelsius, Units.DegreesFahrenheit, Units.Kelvins, Units.DegreesRankine };

        /// <summary>The full range of each thermocouple type, in °C.</summary>
        private static readonly Dictionary<ThermocoupleType, (double Minimum, double Maximum)> ThermocoupleRanges = new Dictionary<ThermocoupleType, (double, double)>
        {
            { ThermocoupleType.J, (-210, 1200) }, { ThermocoupleType.K, (-270, 1372) }, { ThermocoupleType.N, (-270, 1300) },
            { ThermocoupleType.R, (-50, 1768) }, { ThermocoupleType.S, (-50, 1768) }, { ThermocoupleType.T, (-270, 400) },
            { ThermocoupleType.B, (0, 1820) }, { ThermocoupleType.E, (-270, 1000) },
        };

        public override IEnumerable<SensorType> SensorTypes => new[] { SensorType.Rtd, SensorType.Thermistor, SensorType.Thermocouple };

        public override AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources)
        {
            var defaultRange = RangeFactory.CreateDoubleRange(0, 100, Units.DegreesCelsius);
            switch (sensorType)
            {
                case SensorType.Rtd:
                    return new AnalogInput.Rtd.SensorCapabilities(sources, TemperatureUnits,
                        new[] { ResistanceConnectionType.ThreeWire, ResistanceConnectionType.FourWire },
                        new[] { ExcitationSource.Internal, ExcitationSource.External },
                        new[] { RtdType.Pt3750, RtdType.Pt3851, RtdType.Pt3911, RtdType.Pt3916, RtdType.Pt3920, RtdType.Pt3928, RtdType.Custom },
                        new[] { 0.0001, 0.0005, 0.001 }, defaultRange);
                case SensorType.Thermistor:
                    return new AnalogInput.Thermistor.SensorCapabilities(sources, TemperatureUnits,
                        new[] { ResistanceConnectionType.TwoWire, ResistanceConnectionType.FourWire },
                        new[] { ExcitationSource.Internal, ExcitationSource.External },
                        new[] { ExcitationSource.Internal }, defaultRange);
                default:
                    return new AnalogInput.Thermocouple.SensorCapabilities(sources, TemperatureUnits,
                        ThermocoupleRanges.Keys.ToList(), new[] { CjcSource.BuiltIn, CjcSource.Constant, CjcSource.Sensor }, defaultRange);
            }
        }

        /// <summary>
        /// A narrow range and the sensor's full one (for a thermocouple, its type's), in the
        /// sensor's units; °C when the parameters name no temperature unit.
        /// </summary>
        public override IEnumerable<IRange> Ranges(ISensorParameters sensorParameters)
        {
            (double Minimum, double Maximum) full = sensorParameters.SensorType == SensorType.Rtd ? (-200, 850)
                : sensorParameters.SensorType == SensorType.Thermistor ? (-80, 150)
                : ThermocoupleRanges[((AnalogInput.Thermocouple.SensorParameters)sensorParameters).ThermocoupleType];
            var units = TemperatureUnits.Contains(sensorParameters.Units) ? sensorParameters.Units : Units.DegreesCelsius;
            double To(double celsius) => UnitConverterUtility.ConvertTemperatureUnits(celsius, Units.DegreesCelsius, units);
            return new[] { (0.0, 100.0), full }.Select(r => RangeFactory.CreateDoubleRange(To(r.Item1), To(r.Item2), units)).ToList();
        }

        public override IEnumerable<Coupling> Couplings => new[] { Coupling.DC };
    }
}
