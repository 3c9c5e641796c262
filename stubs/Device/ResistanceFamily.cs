// Stand-in for the DAQ driver and device (not a real driver): the simulated device's resistance
// inputs, two-, three- or four-wire, excited by an internal current source or an external one.
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    internal sealed class ResistanceFamily : SensorFamily
    {
        /// <summary>The internal excitation currents, in amperes.</summary>
        private static readonly double[] InternalCurrents = { 0.0005, 0.001 };

        public override IEnumerable<SensorType> SensorTypes => new[] { SensorType.Resistance };

        public override AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources)
            => new AnalogInput.Resistance.SensorCapabilities(sources, new[] { Units.Ohms },
                new[] { ResistanceConnectionType.TwoWire, ResistanceConnectionType.ThreeWire, ResistanceConnectionType.FourWire },
                CurrentExcitationSources, InternalCurrents);

        public override IEnumerable<IRange> Ranges(ISensorParameters sensorParameters)
            => new[] { RangeFactory.CreateDoubleRange(0, 100, Units.Ohms), RangeFactory.CreateDoubleRange(0, 1000, Units.Ohms), RangeFactory.CreateDoubleRange(0, 10000, Units.Ohms) };

        public override IEnumerable<double> ExcitationValues(ISensorParameters sensorParameters) => InternalCurrents;

        public override IEnumerable<ExcitationSource> CurrentExcitationSources => new[] { ExcitationSource.Internal, ExcitationSource.External };
    }
}
