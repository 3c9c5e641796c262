/*
 * Configures an IEPE dynamic force sensor on top of the shared IEPE excitation handling, adding a
 * sensitivity value with units of millivolts per newton or per pound-force. The base class drives
 * reset, update, query, import and export, and calls the overrides here for the sensitivity part.
 * A second units attribute remembers which units the sensitivity value is currently expressed in.
 * UpdateIepeSensor compares it with the chosen units, converts the value when they differ and then
 * makes the two equal again. Every path that writes the sensitivity directly sets both, so no
 * stale conversion follows.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.Controls;
using AttrConstants = NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.DynamicForce.Internal
{
    internal sealed class SensorConfiguration : Iepe.Internal.SensorConfiguration
    {
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
            : base(deviceCapabilities, uiInformation)
        {
            // The same two unit choices back both the current units attribute and the previous
            // units attribute.
            var sensorUnitsDictionary = new Dictionary<Units, string>()
            {
                {InstrumentFramework.Units.MillivoltsPerNewton, NationalInstruments.InstrumentFramework.Resources.Strings.MilliVoltsPerNewton},
                {InstrumentFramework.Units.MillivoltsPerPoundForce, NationalInstruments.InstrumentFramework.Resources.Strings.MilliVoltsPerPoundForce}
            };

            // Sensitivity attribute whose displayed units are built from millivolts per newton and
            // newtons per volt.
            SensorSensitivity = AttributeFactory.CreateDoubleCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.RunModeExternal,
                new HelpSource("AnalogInput.Iepe.DynamicForce.SensorSensitivity"),
                UnitsFactory.CreateSensitivityUnits(InstrumentFramework.Units.MillivoltsPerNewton, InstrumentFramework.Units.NewtonsPerVolt),
                double.NegativeInfinity,
                double.PositiveInfinity,
                double.PositiveInfinity);

            SensorSensitivityUnits = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.RunModeExternal,
                new HelpSource("AnalogInput.Iepe.DynamicForce.SensorSensitivityUnits"),
                sensorUnitsDictionary,
                InstrumentFramework.Units.MillivoltsPerNewton);

            // Starts equal to SensorSensitivityUnits, so no conversion is pending on a fresh
            // configuration.
            PreviousSensorSensitivityUnits = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.RunModeExternal,
                new HelpSource("AnalogInput.Iepe.DynamicForce.PreviousSensorSensitivityUnits"),
                sensorUnitsDictionary,
                InstrumentFramework.Units.MillivoltsPerNewton);
        }

        /// <summary>
        /// Used only by Duplicate; base(clone) takes the base state, and each sensor attribute
        /// comes from its own Duplicate call.
        /// </summary>
        private SensorConfiguration(SensorConfiguration clone)
            : base(clone)
        {
            SensorSensitivity            = clone.SensorSensitivity.Duplicate();
            SensorSensitivityUnits       = clone.SensorSensitivityUnits.Duplicate();
            PreviousSensorSensitivityUnits = clone.PreviousSensorSensitivityUnits.Duplicate();
        }

        public IDoubleAttribute SensorSensitivity { get; }

        public IEnumAttribute<Units> SensorSensitivityUnits { get; }

        public IEnumAttribute<Units> PreviousSensorSensitivityUnits { get; }

        /// <summary>
        /// True when the chosen units differ from the units the sensitivity value was last
        /// expressed in.
        /// </summary>
        public bool SensorSensitivityUnitsChanged
            => !SensorSensitivityUnits.CurrentValue.Equals(PreviousSensorSensitivityUnits.CurrentValue);

        /// <summary>
        /// Built anew on each read from the current attribute values, so range lookups and default
        /// excitation lookups see the latest edits.
        /// </summary>
        protected override ISensorParameters SensorParameters
            => new SensorParameters(Minimum.CurrentValue, Maximum.CurrentValue, Units.CurrentValue, SensorSensitivity.CurrentValue, SensorSensitivityUnits.CurrentValue);

        public override NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            return new SensorConfiguration(this);
        }

        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        {
            // Converts a double attribute between the given units with the force-unit converter.
            doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverterUtility.ConvertForceUnits);
        }

        /// <summary>
        /// The base appends these after the excitation source and current; the hidden previous
        /// units are included along with the visible ones.
        /// </summary>
        protected override IEnumerable<IAttribute> CollectSynchronizedIepeSensorAttributes()
        {
            return new List<IAttribute>()
            {
                SensorSensitivity,
                SensorSensitivityUnits,
                PreviousSensorSensitivityUnits
            };
        }

        /// <summary>
        /// Only the sensitivity and its units get view items; the previous units stay hidden.
        /// </summary>
        protected override IEnumerable<IViewModelAttribute> CreateIepeSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            return new List<IViewModelAttribute>()
            {
                SensorSensitivity.CreateDoubleViewModelAttribute(instrument, parent, AttrConstants.Sensitivity, 
                        NumericTextBoxInteractionModes.TextInput),

                SensorSensitivityUnits.CreateEnumViewModelAttribute(instrument, parent, AttrConstants.SensitivityUnits,
                        EnumControlType.ComboBox)
            };
        }

        /// <summary>
        /// The query also sets PreviousSensorSensitivityUnits, so a later update does not convert
        /// the queried value from the old units.
        /// </summary>
        protected override void QueryIepeSensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters channelParameters, out ISensorParameters baseSensorParameters)
        {
            driverOperations.QuerySensor(sensorName, this.SensorType, out channelParameters, out baseSensorParameters);
            // Direct cast, so a parameters object of another type throws InvalidCastException.
            var sensorParameters = (SensorParameters) baseSensorParameters;

            SensorSensitivity.CurrentValue        = sensorParameters.Sensitivity;
            SensorSensitivityUnits.CurrentValue    = sensorParameters.SensitivityUnits;
            PreviousSensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
        }

        protected override void ExchangeIepeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
        {
            lexicon.ExchangeConfiguration(container, lexicon.IepeSensorSensitivity, SensorSensitivity, export);
            lexicon.ExchangeConfiguration(container, lexicon.IepeSensorSensitivityUnits, SensorSensitivityUnits, export);

            // On import the sensitivity arrives already in the imported units, so the previous
            // units are aligned to stop UpdateIepeSensor from converting it again; export leaves
            // them as they are.
            if (!export)
            {
                PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
            }
        }

        protected override void ResetIepeSensor(Iepe.ISensorCapabilities sensorCapabilities, string source)
        {
            // Capabilities and source are ignored: reset always restores 2.25 millivolts per
            // newton, with the previous units set to match.
            var sensorParameters = DynamicForce.SensorCapabilities.DefaultSensorParameters;

            SensorSensitivity.CurrentValue        = sensorParameters.Sensitivity;
            SensorSensitivityUnits.CurrentValue    = sensorParameters.SensitivityUnits;
            PreviousSensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
        }

        protected override void UpdateIepeSensor(Iepe.ISensorCapabilities sensorCapabilities, string source)
        {
            if (SensorSensitivityUnitsChanged)
            {
                // Converts the stored value from the previous units to the chosen ones; for
                // example, going from millivolts per newton to millivolts per pound-force turns
                // 2.25 into about 10.0, since one pound-force is about 4.448 newtons.
                SensorSensitivity.ConvertSensitivityUnits(InstrumentFramework.Units.NewtonsPerVolt,
                                                          PreviousSensorSensitivityUnits.CurrentValue,
                                                          SensorSensitivityUnits.CurrentValue,
                                                          UnitConverterUtility.ConvertForceUnits,
                                                          raiseEventOnly: false);

                // Aligning the previous units afterwards keeps a repeated update from converting
                // the value twice.
                PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
            }
        }

        protected override IRange GetMaximumIepeRange(Iepe.ISensorCapabilities sensorCapabilities,
            IChannelParameters channelParameters)
        {
            // Casts to the dynamic force interface, then asks it for its maximum range using
            // parameters built from the current attributes.
            return ((ISensorCapabilities)sensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // The adjusted range is the maximum range of the capabilities active for the channel's
            // source.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }
    }
}
