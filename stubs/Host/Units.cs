// Stand-in for the host application's framework (not the real framework): units, their symbols,
// and unit conversions that do the arithmetic their names promise.
using System;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    public enum Units
    {
        None,
        UnitsLess,
        Samples,
        Volts, Millivolts,
        VoltsPerVolt,
        Amps, Milliamps,
        Ohms,
        Hertz, Kilohertz,
        DegreesCelsius, DegreesFahrenheit, Kelvins, DegreesRankine,
        Strain, StrainPercent,
        Newtons, Pounds, KilogramForce,
        Pascals, PoundsPerSquareInch, Bar,
        NewtonMeters, InchOunces, InchPounds, FootPounds,
        Gravity, MetersPerSecondSquared, InchesPerSecondSquared,
        Meters, Millimeters, Inches, Mils, Microns,
        Degrees, Radians,
        MetersPerSecond, MillimetersPerSecond, InchesPerSecond,
        Coulombs, PicoCoulombs,
        MilliVoltsPerGravity, VoltsPerGravity,
        MillivoltPerMil, MillivoltPerMillimeter, MillivoltPerMicron, MillivoltsPerMillimeter, VoltsPerMillimeter, VoltsPerInch,
        MillivoltsPerDegree, VoltsPerDegree, MillivoltsPerRadian,
        MillivoltsPerInchPerSecond, MillivoltsPerMillimeterPerSecond, VoltsPerInchPerSecond,
        MillivoltsPerPascal, MillivoltsPerPoundsPerSquareInch,
        VoltsPerNewton, MillivoltsPerNewton, VoltsPerPoundForce, MillivoltsPerPoundForce, NewtonsPerVolt, PoundsPerVolt,
        InchesPerVolt, MillimetersPerVolt,
        PicoCoulombsPerGravity, PicoCoulombsPerMetersPerSecondSquared,
    }

    /// <summary>Converts a value from one unit to another.</summary>
    public delegate double UnitConverterDelegate(double value, Units fromUnits, Units toUnits);

    /// <summary>A unit as the displays show it.</summary>
    public interface IUnits
    {
        Units Unit { get; }
        string Units { get; }
        string BaseUnits { get; }
        string FormattedUnits { get; }
    }

    internal sealed class UnitsDescription : IUnits
    {
        public UnitsDescription(Units unit, string symbol)
        {
            Unit = unit;
            Units = symbol;
        }

        public Units Unit { get; }
        public string Units { get; }
        public string BaseUnits => Units;
        public string FormattedUnits => Units;
        public override bool Equals(object obj) => obj is UnitsDescription other && other.Units == Units;
        public override int GetHashCode() => (Units ?? string.Empty).GetHashCode();
        public override string ToString() => Units;
    }

    public static class UnitsFactory
    {
        private static readonly Dictionary<Units, string> Symbols = new Dictionary<Units, string>
        {
            { InstrumentFramework.Units.None, string.Empty }, { InstrumentFramework.Units.UnitsLess, string.Empty }, { InstrumentFramework.Units.Samples, "S" },
            { InstrumentFramework.Units.Volts, "V" }, { InstrumentFramework.Units.Millivolts, "mV" }, { InstrumentFramework.Units.VoltsPerVolt, "V/V" }, { InstrumentFramework.Units.Amps, "A" }, { InstrumentFramework.Units.Milliamps, "mA" },
            { InstrumentFramework.Units.Ohms, "Ω" }, { InstrumentFramework.Units.Hertz, "Hz" }, { InstrumentFramework.Units.Kilohertz, "kHz" },
            { InstrumentFramework.Units.DegreesCelsius, "°C" }, { InstrumentFramework.Units.DegreesFahrenheit, "°F" }, { InstrumentFramework.Units.Kelvins, "K" }, { InstrumentFramework.Units.DegreesRankine, "°R" },
            { InstrumentFramework.Units.Strain, "ε" }, { InstrumentFramework.Units.StrainPercent, "%ε" },
            { InstrumentFramework.Units.Newtons, "N" }, { InstrumentFramework.Units.Pounds, "lbf" }, { InstrumentFramework.Units.KilogramForce, "kgf" },
            { InstrumentFramework.Units.Pascals, "Pa" }, { InstrumentFramework.Units.PoundsPerSquareInch, "psi" }, { InstrumentFramework.Units.Bar, "bar" },
            { InstrumentFramework.Units.NewtonMeters, "N·m" }, { InstrumentFramework.Units.InchOunces, "in·oz" }, { InstrumentFramework.Units.InchPounds, "in·lb" }, { InstrumentFramework.Units.FootPounds, "ft·lb" },
            { InstrumentFramework.Units.Gravity, "g" }, { InstrumentFramework.Units.MetersPerSecondSquared, "m/s²" }, { InstrumentFramework.Units.InchesPerSecondSquared, "in/s²" },
            { InstrumentFramework.Units.Meters, "m" }, { InstrumentFramework.Units.Millimeters, "mm" }, { InstrumentFramework.Units.Inches, "in" }, { InstrumentFramework.Units.Mils, "mil" }, { InstrumentFramework.Units.Microns, "µm" },
            { InstrumentFramework.Units.Degrees, "°" }, { InstrumentFramework.Units.Radians, "rad" },
            { InstrumentFramework.Units.MetersPerSecond, "m/s" }, { InstrumentFramework.Units.MillimetersPerSecond, "mm/s" }, { InstrumentFramework.Units.InchesPerSecond, "in/s" },
            { InstrumentFramework.Units.Coulombs, "C" }, { InstrumentFramework.Units.PicoCoulombs, "pC" },
        };

        /// <summary>Numerator and denominator of each sensitivity unit.</summary>
        internal static readonly Dictionary<Units, Tuple<Units, Units>> Ratios = new Dictionary<Units, Tuple<Units, Units>>
        {
            { InstrumentFramework.Units.MilliVoltsPerGravity, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.Gravity) },
            { InstrumentFramework.Units.VoltsPerGravity, Tuple.Create(InstrumentFramework.Units.Volts, InstrumentFramework.Units.Gravity) },
            { InstrumentFramework.Units.MillivoltPerMil, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.Mils) },
            { InstrumentFramework.Units.MillivoltPerMillimeter, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.Millimeters) },
            { InstrumentFramework.Units.MillivoltsPerMillimeter, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.Millimeters) },
            { InstrumentFramework.Units.MillivoltPerMicron, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.Microns) },
            { InstrumentFramework.Units.VoltsPerMillimeter, Tuple.Create(InstrumentFramework.Units.Volts, InstrumentFramework.Units.Millimeters) },
            { InstrumentFramework.Units.VoltsPerInch, Tuple.Create(InstrumentFramework.Units.Volts, InstrumentFramework.Units.Inches) },
            { InstrumentFramework.Units.MillivoltsPerDegree, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.Degrees) },
            { InstrumentFramework.Units.VoltsPerDegree, Tuple.Create(InstrumentFramework.Units.Volts, InstrumentFramework.Units.Degrees) },
            { InstrumentFramework.Units.MillivoltsPerRadian, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.Radians) },
            { InstrumentFramework.Units.MillivoltsPerInchPerSecond, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.InchesPerSecond) },
            { InstrumentFramework.Units.MillivoltsPerMillimeterPerSecond, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.MillimetersPerSecond) },
            { InstrumentFramework.Units.VoltsPerInchPerSecond, Tuple.Create(InstrumentFramework.Units.Volts, InstrumentFramework.Units.InchesPerSecond) },
            { InstrumentFramework.Units.MillivoltsPerPascal, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.Pascals) },
            { InstrumentFramework.Units.MillivoltsPerPoundsPerSquareInch, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.PoundsPerSquareInch) },
            { InstrumentFramework.Units.VoltsPerNewton, Tuple.Create(InstrumentFramework.Units.Volts, InstrumentFramework.Units.Newtons) },
            { InstrumentFramework.Units.MillivoltsPerNewton, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.Newtons) },
            { InstrumentFramework.Units.VoltsPerPoundForce, Tuple.Create(InstrumentFramework.Units.Volts, InstrumentFramework.Units.Pounds) },
            { InstrumentFramework.Units.MillivoltsPerPoundForce, Tuple.Create(InstrumentFramework.Units.Millivolts, InstrumentFramework.Units.Pounds) },
            { InstrumentFramework.Units.NewtonsPerVolt, Tuple.Create(InstrumentFramework.Units.Newtons, InstrumentFramework.Units.Volts) },
            { InstrumentFramework.Units.PoundsPerVolt, Tuple.Create(InstrumentFramework.Units.Pounds, InstrumentFramework.Units.Volts) },
            { InstrumentFramework.Units.InchesPerVolt, Tuple.Create(InstrumentFramework.Units.Inches, InstrumentFramework.Units.Volts) },
            { InstrumentFramework.Units.MillimetersPerVolt, Tuple.Create(InstrumentFramework.Units.Millimeters, InstrumentFramework.Units.Volts) },
            { InstrumentFramework.Units.PicoCoulombsPerGravity, Tuple.Create(InstrumentFramework.Units.PicoCoulombs, InstrumentFramework.Units.Gravity) },
            { InstrumentFramework.Units.PicoCoulombsPerMetersPerSecondSquared, Tuple.Create(InstrumentFramework.Units.PicoCoulombs, InstrumentFramework.Units.MetersPerSecondSquared) },
        };

        public static string Symbol(Units units)
        {
            if (Symbols.TryGetValue(units, out var symbol))
                return symbol;
            return Ratios.TryGetValue(units, out var ratio) ? Symbol(ratio.Item1) + "/" + Symbol(ratio.Item2) : units.ToString();
        }

        public static IUnits CreateMetricUnits(Units units) => new UnitsDescription(units, Symbol(units));

        public static IUnits CreateIntegerUnits() => CreateIntegerUnits(InstrumentFramework.Units.UnitsLess);

        public static IUnits CreateIntegerUnits(Units units) => CreateMetricUnits(units);

        /// <summary>Sensitivity such as mV/g, given the sensitivity unit and the physical unit it is measured against.</summary>
        public static IUnits CreateSensitivityUnits(Units sensitivityUnits, Units physicalUnits) => CreateMetricUnits(sensitivityUnits);

        /// <summary>Bridge sensitivity in mV/V per physical unit.</summary>
        public static IUnits CreateRatiometricSensitivityUnits(Units physicalUnits) => new UnitsDescription(physicalUnits, "mV/V/" + Symbol(physicalUnits));
    }

    /// <summary>Converts values between the units of one quantity.</summary>
    public static class UnitConverterUtility
    {
        private static double Linear(double value, Units from, Units to, IDictionary<Units, double> toBase)
        {
            if (from == to)
                return value;
            if (!toBase.TryGetValue(from, out var fromFactor) || !toBase.TryGetValue(to, out var toFactor))
                throw new ArgumentException($"Cannot convert {from} to {to}.");
            return value * fromFactor / toFactor;
        }

        public static double ConvertAccelerationUnits(double value, Units from, Units to) => Linear(value, from, to, new Dictionary<Units, double>
            { { Units.MetersPerSecondSquared, 1 }, { Units.Gravity, 9.80665 }, { Units.InchesPerSecondSquared, 0.0254 } });

        public static double ConvertDistanceUnits(double value, Units from, Units to) => Linear(value, from, to, new Dictionary<Units, double>
            { { Units.Meters, 1 }, { Units.Millimeters, 1e-3 }, { Units.Inches, 0.0254 }, { Units.Mils, 2.54e-5 }, { Units.Microns, 1e-6 } });

        public static double ConvertVelocityUnits(double value, Units from, Units to) => Linear(value, from, to, new Dictionary<Units, double>
            { { Units.MetersPerSecond, 1 }, { Units.MillimetersPerSecond, 1e-3 }, { Units.InchesPerSecond, 0.0254 } });

        public static double ConvertForceUnits(double value, Units from, Units to) => Linear(value, from, to, new Dictionary<Units, double>
            { { Units.Newtons, 1 }, { Units.Pounds, 4.4482216152605 }, { Units.KilogramForce, 9.80665 } });

        public static double ConvertPressureUnits(double value, Units from, Units to) => Linear(value, from, to, new Dictionary<Units, double>
            { { Units.Pascals, 1 }, { Units.PoundsPerSquareInch, 6894.757293168 }, { Units.Bar, 1e5 } });

        public static double ConvertTorqueUnits(double value, Units from, Units to) => Linear(value, from, to, new Dictionary<Units, double>
            { { Units.NewtonMeters, 1 }, { Units.InchOunces, 0.00706155181422 }, { Units.InchPounds, 0.112984829027617 }, { Units.FootPounds, 1.3558179483314 } });

        public static double ConvertAngleUnits(double value, Units from, Units to) => Linear(value, from, to, new Dictionary<Units, double>
            { { Units.Radians, 1 }, { Units.Degrees, Math.PI / 180 } });

        public static double ConvertChargeUnits(double value, Units from, Units to) => Linear(value, from, to, new Dictionary<Units, double>
            { { Units.Coulombs, 1 }, { Units.PicoCoulombs, 1e-12 } });

        public static double ConvertVoltageUnits(double value, Units from, Units to) => Linear(value, from, to, new Dictionary<Units, double>
            { { Units.Volts, 1 }, { Units.Millivolts, 1e-3 } });

        public static double ConvertTemperatureUnits(double value, Units from, Units to)
        {
            double kelvins;
            switch (from)
            {
                case Units.DegreesCelsius: kelvins = value + 273.15; break;
                case Units.DegreesFahrenheit: kelvins = (value + 459.67) * 5 / 9; break;
                case Units.DegreesRankine: kelvins = value * 5 / 9; break;
                case Units.Kelvins: kelvins = value; break;
                default: throw new ArgumentException($"Cannot convert {from} to {to}.");
            }

            switch (to)
            {
                case Units.DegreesCelsius: return kelvins - 273.15;
                case Units.DegreesFahrenheit: return kelvins * 9 / 5 - 459.67;
                case Units.DegreesRankine: return kelvins * 9 / 5;
                case Units.Kelvins: return kelvins;
                default: throw new ArgumentException($"Cannot convert {from} to {to}.");
            }
        }
    }

    /// <summary>Unit conversions of double attributes.</summary>
    public static class DoubleAttributeUnitsExtensions
    {
        /// <summary>Converts the value and range of the attribute from one unit to another.</summary>
        public static void ConvertUnits(this IDoubleAttribute attribute, Units fromUnits, Units toUnits, UnitConverterDelegate converter)
        {
            if (fromUnits == toUnits)
                return;
            double Convert(double v) => double.IsInfinity(v) || double.IsNaN(v) ? v : converter(v, fromUnits, toUnits);
            double minimum = Convert(attribute.Minimum), maximum = Convert(attribute.Maximum);
            attribute.UpdateRangeAndValue(Convert(attribute.CurrentValue), Math.Min(minimum, maximum), Math.Max(minimum, maximum), UnitsFactory.CreateMetricUnits(toUnits));
        }

        /// <summary>
        /// Converts a sensitivity from one sensitivity unit to another: each side of the ratio is
        /// converted, the voltage side by its own scale and the physical side by the converter.
        /// A sensitivity is an output per physical unit: a unit with no ratio (degrees for an RVDT)
        /// is the physical unit it is per, and so is the physical side of a unit written over volts
        /// (the LVDT's MillimetersPerVolt: mV/V per millimeter).
        /// </summary>
        public static void ConvertSensitivityUnits(this IDoubleAttribute attribute, Units referenceUnits, Units fromUnits, Units toUnits, UnitConverterDelegate converter, bool raiseEventOnly)
        {
            if (fromUnits == toUnits)
                return;
            var from = PerPhysicalUnit(fromUnits);
            var to = PerPhysicalUnit(toUnits);
            double Side(Units a, Units b) => a == b ? 1 : IsVoltage(a) ? UnitConverterUtility.ConvertVoltageUnits(1, a, b) : converter(1, a, b);
            // One numerator unit of the old sensitivity in new numerator units, per one new denominator unit in old ones.
            double factor = Side(from.Item1, to.Item1) * Side(to.Item2, from.Item2);
            double Convert(double v) => double.IsInfinity(v) || double.IsNaN(v) ? v : v * factor;
            double minimum = Convert(attribute.Minimum), maximum = Convert(attribute.Maximum);
            // A sensitivity given per physical unit (mV/V per unit) keeps its ratiometric label.
            var units = UnitsFactory.Ratios.ContainsKey(toUnits) ? UnitsFactory.CreateMetricUnits(toUnits) : UnitsFactory.CreateRatiometricSensitivityUnits(toUnits);
            attribute.UpdateRangeAndValue(Convert(attribute.CurrentValue), Math.Min(minimum, maximum), Math.Max(minimum, maximum), units);
        }

        private static bool IsVoltage(Units units) => units == Units.Volts || units == Units.Millivolts;

        private static Tuple<Units, Units> PerPhysicalUnit(Units units)
        {
            if (!UnitsFactory.Ratios.TryGetValue(units, out var ratio))
                return Tuple.Create(Units.None, units);
            return IsVoltage(ratio.Item2) ? Tuple.Create(ratio.Item2, ratio.Item1) : ratio;
        }
    }
}
