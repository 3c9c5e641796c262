// Stand-in for the DAQ driver and device (not a real driver): the simulated device's accelerometer
// inputs through a charge converter or four-wire, with internal excitation of 2.5 V or 5 V.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    internal sealed class AccelerationFamily : SensorFamily
    {
        private static readonly Units[] AccelerationUnits = { Units.Gravity, Units.MetersPerSecondSquared };

        public override IEnumerable<SensorType> SensorTypes => new[] { SensorType.AccelerationCharge, SensorType.AccelerationFourWire };

        public override AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources)
            => sensorType == SensorType.AccelerationCharge
                ? new AnalogInput.AccelerationCharge.SensorCapabilities(sources, AccelerationUnits)
                : new AnalogInput.AccelerationFourWire.SensorCapabilities(sources, AccelerationUnits,
                    new[] { ExcitationSource.Internal, ExcitationSource.External }, new[] { 2.5, 5 }, new[] { Units.MilliVoltsPerGravity, Units.VoltsPerGravity });

        /// <summary>
        /// The ±0.5 V and ±5 V input ranges over the sensor's sensitivity, in its units (g when it
        /// has none yet): 100 mV/g gives ±5 g and ±50 g.
        /// </summary>
        public override IEnumerable<IRange> Ranges(ISensorParameters sensorParameters)
        {
            double sensitivity;
            Units sensitivityUnits;
            if (sensorParameters is AnalogInput.AccelerationCharge.SensorParameters charge)
                (sensitivity, sensitivityUnits) = (charge.Sensitivity, charge.SensitivityUnits);
            else
            {
                var fourWire = (AnalogInput.AccelerationFourWire.SensorParameters)sensorParameters;
                (sensitivity, sensitivityUnits) = (fourWire.Sensitivity, fourWire.SensitivityUnits);
            }

            double voltsPerGravity = sensitivityUnits == Units.VoltsPerGravity ? sensitivity : sensitivity / 1000;
            var units = AccelerationUnits.Contains(sensorParameters.Units) ? sensorParameters.Units : Units.Gravity;
            return Symmetric(units, new[] { 0.5, 5 }.Select(volts => UnitConverterUtility.ConvertAccelerationUnits(volts / voltsPerGravity, Units.Gravity, units)).ToArray());
        }
    }
}
