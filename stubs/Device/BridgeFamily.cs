// Stand-in for the DAQ driver and device (not a real driver): the simulated device's bridge inputs
// (custom bridge, strain gage, force, pressure and torque load cells) and the bridge each source
// calibrates against.
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.AnalogInput.Bridge;

namespace NationalInstruments.InstrumentFramework.SimulatedDevice
{
    internal sealed class BridgeFamily : SensorFamily
    {
        /// <summary>The bridge output each input can measure, as a ratio of the excitation (V/V), smallest first.</summary>
        private static readonly double[] RatioLimits = { 0.0078125, 0.015625, 0.03125, 0.0625 };

        /// <summary>The resistance the device completes a quarter or half strain bridge with.</summary>
        internal const double CompletionResistance = 120;

        private static readonly ExcitationSource[] ExcitationSources = { ExcitationSource.Internal, ExcitationSource.External };
        private static readonly double[] ExcitationVoltages = { 0, 3.3, 5, 10 };
        private static readonly ShuntCalibrationSelect[] ShuntSelects = { ShuntCalibrationSelect.A, ShuntCalibrationSelect.B };
        private static readonly ShuntElementLocation[] ShuntElements = { ShuntElementLocation.R3, ShuntElementLocation.R4 };

        private static readonly Dictionary<SensorType, Units[]> LoadCellUnits = new Dictionary<SensorType, Units[]>
        {
            { SensorType.BridgeForce, new[] { Units.Newtons, Units.Pounds, Units.KilogramForce } },
            { SensorType.BridgePressure, new[] { Units.Pascals, Units.PoundsPerSquareInch, Units.Bar } },
            { SensorType.BridgeTorque, new[] { Units.NewtonMeters, Units.InchOunces, Units.InchPounds, Units.FootPounds } },
        };

        public override IEnumerable<SensorType> SensorTypes => new[] { SensorType.CustomVoltageExcitation, SensorType.BridgeStrainGage }.Concat(LoadCellUnits.Keys);

        public override AnalogInput.ISensorCapabilities CreateCapabilities(SensorType sensorType, IEnumerable<string> sources)
        {
            switch (sensorType)
            {
                case SensorType.CustomVoltageExcitation:
                    return new AnalogInput.Bridge.Custom.SensorCapabilities(sources, new[] { Units.VoltsPerVolt },
                        new[] { BridgeConfiguration.FullBridge, BridgeConfiguration.HalfBridge, BridgeConfiguration.QuarterBridge },
                        ExcitationSources, ExcitationVoltages, true, ShuntSelects, ShuntElements);
                case SensorType.BridgeStrainGage:
                    return new AnalogInput.Bridge.Strain.SensorCapabilities(sources, new[] { Units.Strain },
                        new[] { BridgeConfiguration.QuarterBridgeI, BridgeConfiguration.QuarterBridgeII, BridgeConfiguration.HalfBridgeI, BridgeConfiguration.HalfBridgeII,
                                BridgeConfiguration.FullBridgeI, BridgeConfiguration.FullBridgeII, BridgeConfiguration.FullBridgeIII },
                        ExcitationSources, ExcitationVoltages, true, ShuntSelects, ShuntElements, CompletionResistance);
                default:
                    return new AnalogInput.Bridge.LoadCell.SensorCapabilities(sources, LoadCellUnits[sensorType], new[] { BridgeConfiguration.FullBridge },
                        ExcitationSources, ExcitationVoltages, true, ShuntSelects, ShuntElements, AnalogInput.Bridge.LoadCell.SensorCapabilities.DefaultBridgeResistance);
            }
        }

        /// <summary>
        /// The ratio limits in the sensor's units: strain through the gage factor and the arms the
        /// bridge configuration makes active, a load cell through its sensitivity (mV/V a unit).
        /// </summary>
        public override IEnumerable<IRange> Ranges(ISensorParameters sensorParameters)
        {
            switch (sensorParameters)
            {
                case AnalogInput.Bridge.Strain.SensorParameters strain:
                    double activeArms = ActiveArms(strain.BridgeConfiguration, strain.PoissonRatio);
                    return Symmetric(Units.Strain, RatioLimits.Select(r => 4 * r / (strain.GageFactor * activeArms)).ToArray());
                case AnalogInput.Bridge.LoadCell.SensorParameters loadCell:
                    return Symmetric(loadCell.Units, RatioLimits.Select(r => r * 1000 / Math.Abs(loadCell.RatiometricSensitivity)).ToArray());
                default:
                    return Symmetric(Units.VoltsPerVolt, RatioLimits);
            }
        }

        public override Coupling DefaultCoupling => Coupling.DC;
        public override IEnumerable<Coupling> Couplings => new[] { Coupling.DC };
        public override IEnumerable<double> ShuntCalibrationResistances => new[] { 50e3, 100e3 };
        public override IEnumerable<ShuntCalibrationSource> ShuntCalibrationSources => new[] { ShuntCalibrationSource.Internal, ShuntCalibrationSource.External };

        /// <summary>How many gage arms' worth of strain the configuration puts in the output (4 × output / gage factor / strain).</summary>
        private static double ActiveArms(BridgeConfiguration configuration, double poissonRatio)
        {
            switch (configuration)
            {
                case BridgeConfiguration.HalfBridgeI: return 1 + poissonRatio;
                case BridgeConfiguration.HalfBridgeII: return 2;
                case BridgeConfiguration.FullBridgeI: return 4;
                case BridgeConfiguration.FullBridgeII:
                case BridgeConfiguration.FullBridgeIII: return 2 * (1 + poissonRatio);
                default: return 1;
            }
        }
    }

    /// <summary>
    /// The bridge a source measures: four arms of the configured nominal resistance (the gage
    /// resistance of a strain gage, the nominal bridge resistance of a load cell, the load cell
    /// default for a custom bridge), of which R3 is off by a tolerance and carries lead resistance,
    /// both growing with the source's index.
    /// </summary>
    internal sealed class SimulatedBridge
    {
        private const double Tolerance = 1e-4, Leads = 0.25;

        private readonly double[] nominal;
        private readonly double[] arms;
        private readonly double excitation;

        private SimulatedBridge(double resistance, int sourceIndex, double excitation)
        {
            nominal = Enumerable.Repeat(resistance, 4).ToArray();
            arms = (double[])nominal.Clone();
            arms[2] = resistance * (1 + Tolerance * (1 + sourceIndex)) + Leads * (1 + sourceIndex);
            this.excitation = excitation;
        }

        public static SimulatedBridge Of(SimulatedChannel channel)
        {
            if (!(channel.SensorParameters is AnalogInput.Bridge.SensorParameters bridge))
                throw new NotSupportedException($"{channel.ChannelParameters.Name} is not a bridge.");
            double resistance = bridge is AnalogInput.Bridge.Strain.SensorParameters strain ? strain.GageResistance
                : bridge is AnalogInput.Bridge.LoadCell.SensorParameters loadCell ? loadCell.NominalBridgeResistance
                : AnalogInput.Bridge.LoadCell.SensorCapabilities.DefaultBridgeResistance;
            return new SimulatedBridge(resistance, SimulatedDriverOperations.SourceIndex(channel.ChannelParameters.Source), bridge.ExcitationVoltage);
        }

        /// <summary>The output at rest, in volts.</summary>
        public double InitialVoltage() => excitation * Ratio(arms);

        /// <summary>
        /// Shunts the element with the resistance and returns the gain that brings the measured
        /// change of the output to the change the shunt gives on a balanced bridge of nominal arms.
        /// </summary>
        public double GainAdjustment(double shuntResistance, ShuntElementLocation location)
        {
            if (location == ShuntElementLocation.None)
                throw new ArgumentException("Shunt calibration needs a shunt element.", nameof(location));
            if (!(shuntResistance > 0) || double.IsInfinity(shuntResistance))
                throw new ArgumentOutOfRangeException(nameof(shuntResistance), shuntResistance, "The shunt resistance must be positive and finite.");
            int element = (int)location - (int)ShuntElementLocation.R1;
            double Change(double[] r) => Ratio(Shunted(r, element, shuntResistance)) - Ratio(r);
            return Change(nominal) / Change(arms);
        }

        /// <summary>The output as a ratio of the excitation: R3/(R3+R4) − R2/(R1+R2).</summary>
        private static double Ratio(double[] r) => r[2] / (r[2] + r[3]) - r[1] / (r[0] + r[1]);

        private static double[] Shunted(double[] r, int element, double shunt)
        {
            var shunted = (double[])r.Clone();
            shunted[element] = r[element] * shunt / (r[element] + shunt);
            return shunted;
        }
    }
}
