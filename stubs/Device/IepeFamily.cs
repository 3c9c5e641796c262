// Stand-in for the DAQ driver and device (not a real driver): the simulated device's IEPE inputs,
// which excite the sensor with a current (a current they do not offer becomes the default) and
// measure ±0.5 V or ±5 V, AC coupled by default.
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.AnalogInput;
using Iepe = NationalInstruments.InstrumentFramework.AnalogInput.Iepe;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    internal sealed class IepeFamily : SensorFamily
    {
        private static readonly ExcitationSource[] ExcitationSources = { ExcitationSource.Internal, ExcitationSource.None };
        private static readonly double[] ExcitationCurrents = { 0.002, 0.004 };

        /// <summary>Volts per unit of each sensitivity's numerator, the physical unit it is per, and that unit's converter.</summary>
        private static readonly Dictionary<Units, Tuple<double, Units, UnitConverterDelegate>> Sensitivities = new Dictionary<Units, Tuple<double, Units, UnitConverterDelegate>>
        {
            { Units.MilliVoltsPerGravity, Tuple.Create(1e-3, Units.Gravity, (UnitConverterDelegate)UnitConverterUtility.ConvertAccelerationUnits) },
            { Units.VoltsPerNewton, Tuple.Create(1.0, Units.Newtons, (UnitConverterDelegate)UnitConverterUtility.ConvertForceUnits) },
            { Units.MillivoltsPerNewton, Tuple.Create(1e-3, Units.Newtons, (UnitConverterDelegate)UnitConverterUtility.ConvertForceUnits) },
            { Units.VoltsPerPoundForce, Tuple.Create(1.0, Units.Pounds, (UnitConverterDelegate)UnitConverterUtility.ConvertForceUnits) },
            { Units.MillivoltsPerPoundForce, Tuple.Create(1e-3, Units.Pounds, (UnitConverterDelegate)UnitConverterUtility.ConvertForceUnits) },
            { Units.MillivoltsPerPascal, Tuple.Create(1e-3, Units.Pascals, (UnitConverterDelegate)UnitConverterUtility.ConvertPressureUnits) },
            { Units.MillivoltsPerMillimeterPerSecond, Tuple.Create(1e-3, Units.MillimetersPerSecond, (UnitConverterDelegate)UnitConverterUtility.ConvertVelocityUnits) },
            { Units.MillivoltsPerInchPerSecond, Tuple.Create(1e-3, Units.InchesPerSecond, (UnitConverterDelegate)UnitConverterUtility.ConvertVelocityUnits) },
        };

        public override IEnumerable<SensorType> SensorTypes => new[] { SensorType.Accelerometer, SensorType.DynamicForce, SensorType.Microphone, SensorType.Velocimeter };

        public override AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources)
        {
            switch (sensorType)
            {
                case SensorType.Accelerometer:
                    return new Iepe.Accelerometer.SensorCapabilities(sources, new[] { Units.Gravity, Units.MetersPerSecondSquared, Units.InchesPerSecondSquared }, ExcitationSources, ExcitationCurrents);
                case SensorType.DynamicForce:
                    return new Iepe.DynamicForce.SensorCapabilities(sources, new[] { Units.Newtons, Units.Pounds }, ExcitationSources, ExcitationCurrents);
                case SensorType.Microphone:
                    return new Iepe.Microphone.SensorCapabilities(sources, new[] { Units.Pascals }, ExcitationSources, ExcitationCurrents);
                default:
                    return new Iepe.Velocimeter.SensorCapabilities(sources, new[] { Units.MetersPerSecond, Units.InchesPerSecond }, ExcitationSources, ExcitationCurrents);
            }
        }

        /// <summary>Each input range over the sensor's sensitivity, in the sensor's units.</summary>
        public override IEnumerable<IRange> Ranges(ISensorParameters sensorParameters)
        {
            var parameters = (Iepe.SensorParameters)sensorParameters;
            var sensitivity = Sensitivities[parameters.SensitivityUnits];
            double perVolt = sensitivity.Item3(1 / (parameters.Sensitivity * sensitivity.Item1), sensitivity.Item2, parameters.Units);
            return Symmetric(parameters.Units, 0.5 * perVolt, 5 * perVolt);
        }

        /// <summary>A current the source does not offer becomes the source's default current.</summary>
        public override AnalogInput.IChannelParameters Coerce(SimulatedDevice device, AnalogInput.IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            var parameters = (Iepe.ChannelParameters)channelParameters;
            if (Array.IndexOf(ExcitationCurrents, parameters.ExcitationValue) >= 0)
                return parameters;
            var capabilities = (Iepe.SensorCapabilities)CreateCapabilities(sensorParameters.SensorType, new[] { parameters.Source });
            return new Iepe.ChannelParameters(parameters.Name, parameters.Enabled, parameters.Source, parameters.TerminalConfiguration, parameters.Coupling, parameters.ExcitationSource,
                capabilities.GetDefaultIepeExcitationCurrentValue(device, parameters.Source, sensorParameters));
        }

        public override Coupling DefaultCoupling => Coupling.AC;
        public override IEnumerable<double> ExcitationValues(ISensorParameters sensorParameters) => ExcitationCurrents;
    }
}
