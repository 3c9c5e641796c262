// Stand-in for the DAQ driver and device (not a real driver): the simulated device's charge inputs.
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    internal sealed class ChargeFamily : SensorFamily
    {
        public override IEnumerable<SensorType> SensorTypes => new[] { SensorType.Charge };

        public override AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources)
            => new AnalogInput.Charge.SensorCapabilities(sources, new[] { Units.Coulombs, Units.PicoCoulombs });

        /// <summary>±500 pC and ±50 000 pC, in the sensor's units (coulombs when it has none yet).</summary>
        public override IEnumerable<IRange> Ranges(ISensorParameters sensorParameters)
        {
            var units = sensorParameters.Units == Units.PicoCoulombs ? Units.PicoCoulombs : Units.Coulombs;
            return Symmetric(units, new[] { 5e-10, 5e-8 }.Select(c => UnitConverterUtility.ConvertChargeUnits(c, Units.Coulombs, units)).ToArray());
        }
    }
}
