// Stand-in for the DAQ driver and device (not a real driver): the simulated device's eddy-current
// proximity probe inputs, which measure ±0.5 V or ±5 V from the probe's driver.
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput;
using EddyCurrentProximityProbe = NationalInstruments.InstrumentFramework.AnalogInput.EddyCurrentProximityProbe;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    internal sealed class ProximityProbeFamily : SensorFamily
    {
        /// <summary>The distance unit each sensitivity (in millivolts) is per.</summary>
        private static readonly Dictionary<Units, Units> Sensitivities = new Dictionary<Units, Units>
        {
            { Units.MillivoltPerMil, Units.Mils }, { Units.MillivoltPerMillimeter, Units.Millimeters }, { Units.MillivoltPerMicron, Units.Microns },
        };

        public override IEnumerable<SensorType> SensorTypes => new[] { SensorType.EddyCurrentProximityProbe };

        public override AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources)
            => new EddyCurrentProximityProbe.SensorCapabilities(sources, new[] { Units.Meters, Units.Inches });

        /// <summary>Each input range over the probe's sensitivity, in the sensor's units.</summary>
        public override IEnumerable<IRange> Ranges(ISensorParameters sensorParameters)
        {
            var parameters = (EddyCurrentProximityProbe.SensorParameters)sensorParameters;
            double perVolt = UnitConverterUtility.ConvertDistanceUnits(1 / (parameters.Sensitivity * 1e-3), Sensitivities[parameters.SensitivityUnits], parameters.Units);
            return Symmetric(parameters.Units, 0.5 * perVolt, 5 * perVolt);
        }
    }
}
