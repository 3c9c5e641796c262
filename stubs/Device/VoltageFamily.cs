// Stand-in for the DAQ driver and device (not a real driver): the simulated device's voltage inputs.
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    internal sealed class VoltageFamily : SensorFamily
    {
        public override IEnumerable<SensorType> SensorTypes => new[] { SensorType.Voltage };

        public override AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources)
            => new AnalogInput.Voltage.SensorCapabilities(sources, new[] { Units.Volts }, true,
                new[] { ExcitationSource.None, ExcitationSource.Internal }, new[] { 0, 0.0001, 0.0005 });

        public override IEnumerable<IRange> Ranges(ISensorParameters sensorParameters) => Symmetric(Units.Volts, 0.2, 1, 5, 10);
    }
}
