/*
 * Holds the editable sensitivity settings of an IEPE microphone channel and fills in the IEPE
 * hooks of its base configuration. PreviousSensorSensitivityUnits records the units the stored
 * sensitivity value is currently expressed in. Reset, import and conversion set it to the current
 * units, so UpdateIepeSensor converts only after a different unit is selected. SensorParameters
 * packs the current values into a microphone SensorParameters for range queries.
 */
using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.AnalogInput;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Microphone.Internal
{
    internal sealed class SensorConfiguration : Iepe.Internal.SensorConfiguration
    {
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
            : base(deviceCapabilities, uiInformation)
        {
            // The units list holds a single entry, MillivoltsPerPascal, which is also the default
            // of both units attributes below.
            var sensitivityUnitsDictionary = new Dictionary<Units, string>
            {
                {InstrumentFramework.Units.MillivoltsPerPascal, NationalInstruments.InstrumentFramework.Resources.Strings.MilliVoltsPerPascal}
            };

            SensorSensitivity =
                AttributeFactory.CreateDoubleCoercibleAttribute(
                    AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.OnConfigurationUpdate,
                    new HelpSource("AnalogInput.Iepe.Microphone.SensorSensitivity"),
                    UnitsFactory.CreateSensitivityUnits(InstrumentFramework.Units.MillivoltsPerPascal, InstrumentFramework.Units.Millivolts),
                    double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);

            SensorSensitivityUnits =
                AttributeFactory.CreateEnumAttribute<Units>(
                    AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.OnConfigurationUpdate,
                    new HelpSource("AnalogInput.Iepe.Microphone.SensorSensitivityUnits"), sensitivityUnitsDictionary,
                    InstrumentFramework.Units.MillivoltsPerPascal);

            PreviousSensorSensitivityUnits =
                AttributeFactory.CreateEnumAttribute<Units>(
                    AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.OnConfigurationUpdate,
                    new HelpSource("AnalogInput.Iepe.Microphone.PreviousSensorSensitivityUnits"), sensitivityUnitsDictionary,
                    InstrumentFramework.Units.MillivoltsPerPascal);
        }

        /// <summary>
        /// Copy constructor behind Duplicate: the base part is copied first, then each of the three
        /// sensitivity attributes through its own Duplicate call.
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
        /// True while the selected units differ from those the sensitivity value is expressed in;
        /// UpdateIepeSensor uses it to decide whether to convert.
        /// </summary>
        public bool SensorSensitivityUnitsChanged => !SensorSensitivityUnits.CurrentValue.Equals(PreviousSensorSensitivityUnits.CurrentValue);

        /// <summary>
        /// Built anew on every read from the current attribute values, so each read reflects the
        /// latest minimum, maximum, units and sensitivity.
        /// </summary>
        protected override ISensorParameters SensorParameters => new SensorParameters(
            Minimum.CurrentValue, Maximum.CurrentValue, Units.CurrentValue, SensorSensitivity.CurrentValue,
            SensorSensitivityUnits.CurrentValue);

        public override NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            return new SensorConfiguration(this);
        }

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
            // The cast below throws InvalidCastException if the driver returns parameters that are
            // not microphone SensorParameters.
            driverOperations.QuerySensor(sensorName, SensorType, out channelParameters, out baseSensorParameters);

            var sensorParameters = (SensorParameters)baseSensorParameters;
            // Only sensitivity and its units are copied here; PreviousSensorSensitivityUnits keeps
            // its value.
            SensorSensitivity.CurrentValue = sensorParameters.Sensitivity;
            SensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
        }

        protected override void ExchangeIepeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
        {
            lexicon.ExchangeConfiguration(container, lexicon.IepeSensorSensitivity, SensorSensitivity, export);
            lexicon.ExchangeConfiguration(container, lexicon.IepeSensorSensitivityUnits, SensorSensitivityUnits, export);
            // On import the loaded sensitivity is already in the loaded units, so previous units
            // are set to match. Otherwise the next update would rescale the loaded value as though
            // it were still in the old units.
            if (!export)
            {
                PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
            }
        }

        protected override void ResetIepeSensor(Iepe.ISensorCapabilities sensorCapabilities, string source)
        {
            // Restores the defaults and aligns previous units with them, so no conversion is
            // pending. The sensorCapabilities and source arguments are not used.
            var defaultSensorParameters = SensorCapabilities.DefaultSensorParameters;
            SensorSensitivity.CurrentValue = defaultSensorParameters.Sensitivity;
            SensorSensitivityUnits.CurrentValue = defaultSensorParameters.SensitivityUnits;
            PreviousSensorSensitivityUnits.CurrentValue = defaultSensorParameters.SensitivityUnits;
        }

        protected override void UpdateIepeSensor(Iepe.ISensorCapabilities sensorCapabilities, string source)
        {
            // Rescales the stored sensitivity from the previous to the selected units with the
            // pressure converter, then records the selected units. That write must come after the
            // conversion, which reads previous units as the source units; without it, every later
            // update would convert again.
            if (SensorSensitivityUnitsChanged)
            {
                SensorSensitivity.ConvertSensitivityUnits(InstrumentFramework.Units.Millivolts, PreviousSensorSensitivityUnits.CurrentValue, SensorSensitivityUnits.CurrentValue, UnitConverterUtility.ConvertPressureUnits, false);
                PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
            }
        }

        protected override IRange GetMaximumIepeRange(Iepe.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
        {
            // The cast assumes the IEPE capabilities are the microphone ones; the range is
            // computed from the current SensorParameters.
            return ((ISensorCapabilities)sensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        /// <summary>
        /// Left empty, so a units change leaves the given double attribute's value as it is for the
        /// microphone.
        /// </summary>
        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        {
        }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // The adjusted range is the maximum range of the capabilities active for the channel's
            // source.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }
    }
}
