// Stand-in for the DAQ driver and device (not a real driver): the simulated device's LVDT and RVDT
// inputs, which excite the sensor with an AC voltage and measure its ratiometric output (±0.5 V or ±5 V).
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput;
using Displacement = NationalInstruments.InstrumentFramework.AnalogInput.Displacement;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    internal sealed class DisplacementFamily : SensorFamily
    {
        private static readonly double[] ExcitationVoltages = { 1, 3 };

        public override IEnumerable<SensorType> SensorTypes => new[] { SensorType.Lvdt, SensorType.Rvdt };

        public override AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources)
            => new Displacement.SensorCapabilities(sources,
                sensorType == SensorType.Lvdt ? new[] { Units.Millimeters, Units.Inches } : new[] { Units.Degrees, Units.Radians },
                new[] { ExcitationSource.Internal, ExcitationSource.External }, ExcitationVoltages,
                new[] { ExcitationWireMode.FourWire, ExcitationWireMode.FiveWire });

        /// <summary>
        /// Each input range over the output per unit: the sensitivity (mV/V per unit of the sensor)
        /// times the excitation voltage, 1 V when it is not known.
        /// </summary>
        public override IEnumerable<IRange> Ranges(ISensorParameters sensorParameters)
        {
            var parameters = (Displacement.SensorParameters)sensorParameters;
            double excitation = double.IsNaN(parameters.ExcitationVoltage) ? Displacement.SensorCapabilities.DefaultExcitationVoltage : parameters.ExcitationVoltage;
            double perVolt = 1 / (parameters.RatiometricSensitivity * 1e-3 * excitation);
            return Symmetric(parameters.Units, 0.5 * perVolt, 5 * perVolt);
        }

        public override IEnumerable<double> ExcitationValues(ISensorParameters sensorParameters) => ExcitationVoltages;
    }
}
