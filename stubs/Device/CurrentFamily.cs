// Stand-in for the DAQ driver and device (not a real driver): the simulated device's current inputs,
// each with a 249 Ω internal shunt resistor and the terminals for an external one.
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    internal sealed class CurrentFamily : SensorFamily
    {
        public override IEnumerable<SensorType> SensorTypes => new[] { SensorType.Current };

        public override AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources)
            => new AnalogInput.Current.SensorCapabilities(sources, new[] { Units.Amps });

        public override IEnumerable<IRange> Ranges(ISensorParameters sensorParameters) => Symmetric(Units.Amps, 0.01, 0.02);

        /// <summary>The internal shunt resistor, in ohms.</summary>
        public override double DefaultShuntValue => 249;

        public override IEnumerable<ShuntLocation> ShuntLocations => new[] { ShuntLocation.Internal, ShuntLocation.External };
    }
}
