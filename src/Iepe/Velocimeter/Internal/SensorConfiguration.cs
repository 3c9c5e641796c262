/*
 * Holds the editable sensitivity settings of an IEPE velocimeter channel for its base IEPE
 * configuration. Sensitivity can be given per millimetre per second or per inch per second, and
 * PreviousSensorSensitivityUnits records which of the two the stored value is in. Query, reset and
 * import set that record to the current units. UpdateIepeSensor rescales the value through
 * ConvertVelocityUnits only when the selection has moved away from it. Other double attributes are
 * rescaled with the same velocity converter.
 */
using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Velocimeter.Internal
{
    internal sealed class SensorConfiguration : Iepe.Internal.SensorConfiguration
    {
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
            : base(deviceCapabilities, uiInformation)
        {
            // Two choices, each mapped to its display string; the first is also the default of
            // both units attributes below.
            var sensitivityUnitsDictionary = new Dictionary<Units, string>
            {
                {InstrumentFramework.Units.MillivoltsPerMillimeterPerSecond, NationalInstruments.InstrumentFramework.Resources.Strings.MilliVoltsPerMilliMetersPerSecond},
                {InstrumentFramework.Units.MillivoltsPerInchPerSecond, NationalInstruments.InstrumentFramework.Resources.Strings.MilliVoltsPerInchesPerSecond},
            };

            // Sensitivity units pair MillivoltsPerMillimeterPerSecond with Millivolts, the
            // electrical unit also passed to the conversion in UpdateIepeSensor.
            SensorSensitivity =
                AttributeFactory.CreateDoubleCoercibleAttribute(
                    AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.OnConfigurationUpdate,
                    new HelpSource("AnalogInput.Iepe.Velocimeter.SensorSensitivity"),
                    UnitsFactory.CreateSensitivityUnits(InstrumentFramework.Units.MillivoltsPerMillimeterPerSecond, InstrumentFramework.Units.Millivolts),
                    double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);

            SensorSensitivityUnits =
                AttributeFactory.CreateEnumAttribute<Units>(
                    AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.OnConfigurationUpdate,
                    new HelpSource("AnalogInput.Iepe.Velocimeter.SensorSensitivityUnits"), sensitivityUnitsDictionary,
                    InstrumentFramework.Units.MillivoltsPerMillimeterPerSecond);

            PreviousSensorSensitivityUnits =
                AttributeFactory.CreateEnumAttribute<Units>(
                    AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.OnConfigurationUpdate,
                    new HelpSource("AnalogInput.Iepe.Velocimeter.PreviousSensorSensitivityUnits"), sensitivityUnitsDictionary,
                    InstrumentFramework.Units.MillivoltsPerMillimeterPerSecond);
        }

        /// <summary>
        /// Copy constructor behind Duplicate: the base part first, then each of the three
        /// sensitivity attributes via its own Duplicate.
        /// </summary>
        private SensorConfiguration(SensorConfiguration clone)
            : base(clone)
        {
            SensorSensitivity = clone.SensorSensitivity.Duplicate();
            SensorSensitivityUnits = clone.SensorSensitivityUnits.Duplicate();
            PreviousSensorSensitivityUnits = clone.PreviousSensorSensitivityUnits.Duplicate();
        }

        public IDoubleAttribute SensorSensitivity { get; }

        public IEnumAttribute<Units> SensorSensitivityUnits { get; }

        public IEnumAttribute<Units> PreviousSensorSensitivityUnits { get; }

        /// <summary>
        /// True while the selected units differ from those the value is expressed in. For example,
        /// it is true after switching from mV/(mm/s) to mV/(in/s) until UpdateIepeSensor runs.
        /// </summary>
        public bool SensorSensitivityUnitsChanged => !SensorSensitivityUnits.CurrentValue.Equals(PreviousSensorSensitivityUnits.CurrentValue);

        /// <summary>
        /// Built anew on every read from the current attribute values.
        /// </summary>
        protected override ISensorParameters SensorParameters => new SensorParameters(
            Minimum.CurrentValue, Maximum.CurrentValue, Units.CurrentValue, SensorSensitivity.CurrentValue,
            SensorSensitivityUnits.CurrentValue);

        public override NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            return new SensorConfiguration(this);
        }

        /// <summary>
        /// Only sensitivity and its units are returned; the previous-units record is not among
        /// them.
        /// </summary>
        protected override IEnumerable<IAttribute> CollectSynchronizedIepeSensorAttributes()
        {
            return new List<IAttribute> {SensorSensitivity, SensorSensitivityUnits};
        }

        protected override IEnumerable<IViewModelAttribute> CreateIepeSensorViewModelAttributes(
            IInstrument instrument, IGroupViewModelAttribute parent)
        {
            return new List<IViewModelAttribute>
            {
                SensorSensitivity.CreateDoubleViewModelAttribute(
                    instrument, parent, Strings.Sensitivity, NumericTextBoxInteractionModes.ValueUpdateOnExit),
                SensorSensitivityUnits.CreateEnumViewModelAttribute(
                    instrument, parent, Strings.SensitivityUnits, EnumControlType.DropDownList)
            };
        }

        protected override void QueryIepeSensor(string sensorName, IDriverOperations driverOperations,
            out IChannelParameters channelParameters, out ISensorParameters baseSensorParameters)
        {
            driverOperations.QuerySensor(sensorName, SensorType, out channelParameters, out baseSensorParameters);

            // The cast throws InvalidCastException if the driver returns parameters that are not
            // velocimeter SensorParameters.
            var sensorParameters = (SensorParameters)baseSensorParameters;
            SensorSensitivity.CurrentValue = sensorParameters.Sensitivity;
            // Previous units follow the queried ones, so the next update does not convert the
            // queried sensitivity from the old units.
            SensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
            PreviousSensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
        }

        protected override void ExchangeIepeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
        {
            lexicon.ExchangeConfiguration(container, lexicon.IepeSensorSensitivity, SensorSensitivity, export);
            lexicon.ExchangeConfiguration(container, lexicon.IepeSensorSensitivityUnits, SensorSensitivityUnits, export);
            // On import the loaded sensitivity is already in the loaded units, so previous units
            // are set to match. Otherwise the next update would rescale it as though it were in
            // the old units.
            if (!export)
            {
                PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
            }
        }

        protected override void ResetIepeSensor(Iepe.ISensorCapabilities sensorCapabilities, string source)
        {
            // Restores the defaults and aligns previous units with them, so no conversion is
            // pending. The sensorCapabilities and source arguments go unused.
            var defaultSensorParameters = SensorCapabilities.DefaultSensorParameters;
            SensorSensitivity.CurrentValue = defaultSensorParameters.Sensitivity;
            SensorSensitivityUnits.CurrentValue = defaultSensorParameters.SensitivityUnits;
            PreviousSensorSensitivityUnits.CurrentValue = defaultSensorParameters.SensitivityUnits;
        }

        protected override void UpdateIepeSensor(Iepe.ISensorCapabilities sensorCapabilities, string source)
        {
            // Example: with previous units mV/(mm/s) and mV/(in/s) selected, the value is rescaled
            // through ConvertVelocityUnits (physically, 100 mV/(mm/s) equals 2540 mV/(in/s)).
            // Previous units then become mV/(in/s), so a repeat call finds nothing changed. They
            // must be written after the conversion, which reads them as the source units.
            if (SensorSensitivityUnitsChanged)
            {
                SensorSensitivity.ConvertSensitivityUnits(InstrumentFramework.Units.Millivolts, PreviousSensorSensitivityUnits.CurrentValue, SensorSensitivityUnits.CurrentValue, UnitConverterUtility.ConvertVelocityUnits, false);
                PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
            }
        }

        protected override IRange GetMaximumIepeRange(Iepe.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
        {
            // The cast assumes the IEPE capabilities are the velocimeter ones; the range is
            // computed from the current SensorParameters.
            return ((ISensorCapabilities)sensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        {
            // Rescales the given double attribute from previousUnits to toUnits with the velocity
            // converter, unlike the microphone configuration, which leaves values unchanged.
            doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverterUtility.ConvertVelocityUnits);
        }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // The adjusted range is the maximum range of the capabilities active for the channel's
            // source.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }
    }
}
