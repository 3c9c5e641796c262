/*
 * Holds the editable RTD sensor settings of one analog input channel as attributes: connection
 * wiring, excitation source and value, RTD type, and the R0, A, B and C coefficients. ResetSensor
 * fills them from device capabilities and defaults, QuerySensor loads them back from the driver,
 * and ExchangeSensorConfiguration moves them to and from JSON. UpdateSensor folds the chosen
 * excitation attribute into ExcitationValue. The SensorParameters property then packs that value
 * with the other current values for ConfigureSensor and for range lookups.
 * CreateSensorViewModelAttributes builds the editors, and which editors it builds depends on the
 * RTD type and the excitation source.
 */
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.Restricted;
using NationalInstruments.DataManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using NIControls = NationalInstruments.Controls;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Rtd.Internal
{
    internal sealed class SensorConfiguration : AnalogInput.Internal.SensorConfiguration
    {
        /// <summary>
        /// Creates every attribute with a placeholder list or value; ResetSensor replaces these
        /// with lists and defaults for the device and source.
        /// </summary>
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation) :
            base(deviceCapabilities, uiInformation)
        {
            ResistanceConnection = CreateResistanceConnectionAttribute(deviceCapabilities);
            ExcitationSource = CreateExcitationSourceAttribute(deviceCapabilities);
            // External excitation is a free number in volts that starts as NaN; it is the editor
            // shown when ExcitationSource is External.
            ExternalExcitationValue = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.LoadValueDuringConfigureOnly, new HelpSource(this, nameof(ExternalExcitationValue)),
                UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Volts), 0, 1, double.NaN);
            // Starts with a single NaN entry labelled with an empty string; ResetSensor swaps in
            // the device's internal excitation values, but only when the source supports Internal
            // excitation.
            InternalExcitationValue = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.LoadValueDuringConfigureOnly, new HelpSource(this, nameof(InternalExcitationValue)),
                new Dictionary<double, string> { { double.NaN, string.Empty } }, double.NaN);
            RtdType = CreateRtdTypeAttribute(deviceCapabilities);
            // R0 is in ohms and A, B and C are unitless; all four are built from infinite
            // arguments and get real values when ResetSensor copies in the default sensor
            // parameters.
            R0 = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.LoadValueDuringConfigureOnly,
                new HelpSource("AnalogInput.Rtd.SensorConfiguration.R0"), UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Ohms), double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);
            A = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.LoadValueDuringConfigureOnly,
                new HelpSource("AnalogInput.Rtd.SensorConfiguration.A"), UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.UnitsLess), double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);
            B = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.LoadValueDuringConfigureOnly,
                new HelpSource("AnalogInput.Rtd.SensorConfiguration.B"), UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.UnitsLess), double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);
            C = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.LoadValueDuringConfigureOnly,
                new HelpSource("AnalogInput.Rtd.SensorConfiguration.C"), UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.UnitsLess), double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);
        }

        /// <summary>
        /// Copy constructor used by Duplicate, calling Duplicate on each attribute; ExcitationValue
        /// is not assigned here, so in the copy it stays 0 until UpdateSensor sets it.
        /// </summary>
        SensorConfiguration(SensorConfiguration clone) :
            base(clone)
        {
            ResistanceConnection = clone.ResistanceConnection.Duplicate();
            ExcitationSource = clone.ExcitationSource.Duplicate();
            ExternalExcitationValue = clone.ExternalExcitationValue.Duplicate();
            InternalExcitationValue = clone.InternalExcitationValue.Duplicate();
            RtdType = clone.RtdType.Duplicate();
            R0 = clone.R0.Duplicate();
            A = clone.A.Duplicate();
            B = clone.B.Duplicate();
            C = clone.C.Duplicate();
        }

        public IEnumAttribute<ResistanceConnectionType> ResistanceConnection { get; }

        public IEnumAttribute<ExcitationSource> ExcitationSource { get; }

        public IEnumAttribute<double> InternalExcitationValue { get; }

        public IDoubleAttribute ExternalExcitationValue { get; }

        public IEnumAttribute<RtdType> RtdType { get; }

        public IDoubleAttribute R0 { get; }

        public IDoubleAttribute A { get; }

        public IDoubleAttribute B { get; }

        public IDoubleAttribute C { get; }

        /// <summary>
        /// The excitation passed on to the driver, chosen in UpdateSensor from the external or
        /// internal attribute; it has no attribute of its own, so it is neither synchronized nor
        /// exchanged.
        /// </summary>
        public double ExcitationValue { get; private set; }

        /// <summary>
        /// Builds a new parameter object on each read from the current attribute values, so it
        /// carries ExcitationValue as of the last UpdateSensor call rather than reading the
        /// excitation attributes directly.
        /// </summary>
        protected override ISensorParameters SensorParameters => new SensorParameters(
                Minimum.CurrentValue, Maximum.CurrentValue, Units.CurrentValue,
                ResistanceConnection.CurrentValue, ExcitationValue, RtdType.CurrentValue,
                R0.CurrentValue, A.CurrentValue, B.CurrentValue, C.CurrentValue);

        /// <summary>
        /// Changing either of these changes which editors CreateSensorViewModelAttributes builds:
        /// the Custom RTD type adds the A, B and C fields, and the excitation source picks between
        /// the numeric editor and the list editor.
        /// </summary>
        public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            return new List<IAttribute>
                { ExcitationSource, RtdType };
        }

        public override IChannelParameters CreateChannelParameters(
            string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
        {
            // Carries the selected excitation source on the channel parameters; QuerySensor reads
            // it back through the same ChannelParametersWithExcitation type.
            return new ChannelParametersWithExcitation(
                name, enabled, source, terminalConfiguration, coupling, ExcitationSource.CurrentValue);
        }

        public override AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            return new SensorConfiguration(this);
        }

        protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
        {
            // Holds every attribute created in the constructor, the same set that
            // ExchangeSensorConfiguration moves to and from JSON.
            return new List<IAttribute>
                { ResistanceConnection, ExcitationSource, InternalExcitationValue, ExternalExcitationValue, RtdType, R0, A, B, C };
        }

        /// <summary>
        /// Adds editors in a fixed order: RTD type and R0 first, then A, B and C only for the
        /// Custom type, then wiring, excitation source and a single excitation value editor.
        /// </summary>
        protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(
            IInstrument instrument, IGroupViewModelAttribute parent)
        {
            var viewModelAttributes = new List<IViewModelAttribute>
            {
                RtdType.CreateEnumViewModelAttribute(instrument, parent, Strings.RtdType, EnumControlType.ComboBox),
                R0.CreateDoubleViewModelAttribute(instrument, parent, Strings.RtdSensorResistanceR0, NIControls.NumericTextBoxInteractionModes.MaskedEdit),
            };

            if (RtdType.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.RtdType.Custom)
            {
                var abcAttributes = new IViewModelAttribute[]
                {
                    A.CreateDoubleViewModelAttribute(instrument, parent, Strings.RtdAConstant, NIControls.NumericTextBoxInteractionModes.MaskedEdit),
                    B.CreateDoubleViewModelAttribute(instrument, parent, Strings.RtdBConstant, NIControls.NumericTextBoxInteractionModes.MaskedEdit),
                    C.CreateDoubleViewModelAttribute(instrument, parent, Strings.RtdCConstant, NIControls.NumericTextBoxInteractionModes.MaskedEdit),
                };
                // ColumnWeight grows by 0.01 per item, giving A 0.60, B 0.61 and C 0.62, below the
                // 0.70 series used for the wiring and excitation editors.
                abcAttributes.ForEach((a, i) => a.ColumnWeight = 0.6 + 0.01 * i);
                viewModelAttributes.AddRange(abcAttributes);
            }

            // External excitation gets a free numeric editor; Internal and None both fall to the
            // list of internal values the device supports.
            var excitationValueAttribute = ExcitationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External ?
                ExternalExcitationValue.CreateDoubleViewModelAttribute(instrument, parent, Strings.ExcitationValue, NIControls.NumericTextBoxInteractionModes.MaskedEdit) :
                (IViewModelAttribute)InternalExcitationValue.CreateEnumViewModelAttribute(instrument, parent, Strings.ExcitationValue, EnumControlType.ComboBox);

            var rtdTypeViewModelAttributes = new IViewModelAttribute[]
            {
                ResistanceConnection.CreateEnumViewModelAttribute(instrument, parent, Strings.Configuration, EnumControlType.ComboBox),
                ExcitationSource.CreateEnumViewModelAttribute(instrument, parent, Strings.ExcitationSource, EnumControlType.ComboBox),
                excitationValueAttribute,
            };

            // Gives the wiring editor 0.70, the source editor 0.71 and the value editor 0.72.
            rtdTypeViewModelAttributes.ForEach((a, i) => a.ColumnWeight = 0.7 + 0.01 * i);

            viewModelAttributes.AddRange(rtdTypeViewModelAttributes);

            return viewModelAttributes;
        }

        /// <summary>
        /// Passes the channel and sensor parameters to the driver unchanged.
        /// </summary>
        protected override void ConfigureSensor(
            IDriverOperations driverOperations,
            IChannelParameters channelParameters,
            ISensorParameters sensorParameters,
            IUpdateInformation updateInformation)
        {
            driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
        }

        protected override void QuerySensor(
            string sensorName,
            IDriverOperations driverOperations,
            out IChannelParameters baseChannelParameters,
            out ISensorParameters baseSensorParameters)
        {
            // The driver fills both out parameters first; the casts below throw
            // InvalidCastException if it returns types other than these sensor parameters and
            // ChannelParametersWithExcitation.
            driverOperations.QuerySensor(sensorName, SensorType, out baseChannelParameters, out baseSensorParameters);

            var sensorParameters = (SensorParameters)baseSensorParameters;
            var channelParameters = (ChannelParametersWithExcitation)baseChannelParameters;
            ResistanceConnection.CurrentValue = sensorParameters.ResistanceConnection;
            ExcitationSource.CurrentValue = channelParameters.ExcitationSource;
            RtdType.CurrentValue = sensorParameters.RtdType;
            R0.CurrentValue = sensorParameters.R0;
            A.CurrentValue = sensorParameters.A;
            B.CurrentValue = sensorParameters.B;
            C.CurrentValue = sensorParameters.C;
            // Only the attribute that matches the queried source receives the excitation value;
            // with source None, neither is written and both keep their previous values.
            if (ExcitationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External)
                ExternalExcitationValue.CurrentValue = sensorParameters.ExcitationValue;
            else if (ExcitationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.Internal)
                InternalExcitationValue.CurrentValue = sensorParameters.ExcitationValue;
        }

        protected override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Each key pairs with the attribute of the same meaning, and the same order serves
            // both export and import.
            lexicon.ExchangeConfiguration(container, lexicon.ResistanceConnection, ResistanceConnection, export);
            lexicon.ExchangeConfiguration(container, lexicon.ExcitationSource, ExcitationSource, export);
            lexicon.ExchangeConfiguration(container, lexicon.ExternalExcitationValue, ExternalExcitationValue, export);
            lexicon.ExchangeConfiguration(container, lexicon.InternalExcitationValue, InternalExcitationValue, export);
            lexicon.ExchangeConfiguration(container, lexicon.RtdType, RtdType, export);
            lexicon.ExchangeConfiguration(container, lexicon.RtdR0, R0, export);
            lexicon.ExchangeConfiguration(container, lexicon.RtdA, A, export);
            lexicon.ExchangeConfiguration(container, lexicon.RtdB, B, export);
            lexicon.ExchangeConfiguration(container, lexicon.RtdC, C, export);
        }

        /// <summary>
        /// Resets the range, the coefficients and the RTD type to defaults, then narrows the enum
        /// attributes to what the source supports; the wiring and excitation selections keep their
        /// current value while it is still supported.
        /// </summary>
        protected override void ResetSensor(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities, string source)
        {
            // Throws InvalidCastException if the capabilities do not implement the RTD
            // capabilities interface.
            var capabilities = (ISensorCapabilities)sensorCapabilities;
            var range = capabilities.GetDefaultRange(source);

            Minimum.CurrentValue = range.Minimum;
            Maximum.CurrentValue = range.Maximum;

            // Reads one fresh default set so that every field below comes from the same object.
            var defaultSensorParameters = SensorCapabilities.DefaultSensorParameters;

            R0.CurrentValue = defaultSensorParameters.R0;
            A.CurrentValue = defaultSensorParameters.A;
            B.CurrentValue = defaultSensorParameters.B;
            C.CurrentValue = defaultSensorParameters.C;

            // Only the external value is reset from the defaults; the internal value is chosen
            // from the device list further down.
            ExternalExcitationValue.CurrentValue = defaultSensorParameters.ExcitationValue;
            RtdType.CurrentValue = defaultSensorParameters.RtdType;

            var supportedExcitationSources = capabilities.GetSupportedExcitationSources(source);
            var supportedResistanceConnectionTypes = capabilities.GetSupportedResistanceConnectionTypes(source);

            // Keeps the current selection if the source still supports it, and otherwise takes the
            // first supported value. For example, a current TwoWire with supported {ThreeWire,
            // FourWire} becomes ThreeWire. An empty list makes First throw. Labels are looked up
            // in the string resources by each value's name.
            ResistanceConnection.UpdateSupportedValues(
                supportedResistanceConnectionTypes,
                value => new EnumValueInformation { Enabled = true, ValueAsString = Strings.ResourceManager.GetString(value.ToString(), Strings.Culture) },
                supportedResistanceConnectionTypes.Contains(ResistanceConnection.CurrentValue) ? ResistanceConnection.CurrentValue : supportedResistanceConnectionTypes.First());

            // Follows the same rule for excitation sources, e.g. a current External that is no
            // longer supported moves to the first listed source.
            ExcitationSource.UpdateSupportedValues(
                supportedExcitationSources,
                value => new EnumValueInformation { Enabled = true, ValueAsString = Strings.ResourceManager.GetString(value.ToString(), Strings.Culture) },
                supportedExcitationSources.Contains(ExcitationSource.CurrentValue) ? ExcitationSource.CurrentValue : supportedExcitationSources.First());

            // Refreshes internal values only when the source offers Internal excitation; otherwise
            // the attribute keeps whatever list and value it had.
            if (supportedExcitationSources.Contains(NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.Internal))
            {
                var supportedInternalExcitationValues = capabilities.GetSupportedInternalExcitationValues(source);

                // Formats each value with the external excitation attribute's formatter and the
                // current UI culture, so both excitation editors display numbers the same way.
                InternalExcitationValue.UpdateSupportedValues(
                    supportedInternalExcitationValues,
                    value => new EnumValueInformation { Enabled = true, ValueAsString = ExternalExcitationValue.ValueFormatter.FormatValueWithUnit(value, new Controls.Primitives.ValuePresenterArgs(null, System.Globalization.CultureInfo.CurrentUICulture)) },
                    supportedInternalExcitationValues.Contains(InternalExcitationValue.CurrentValue) ? InternalExcitationValue.CurrentValue : supportedInternalExcitationValues.First());
            }
        }

        protected override void UpdateSensor(
            NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters,
            IEnumerable<IChannel> activeChannels)
        {
            // Any source other than External, including None, takes the internal value; for
            // example, Internal with 0.001 selected gives an ExcitationValue of 0.001.
            ExcitationValue = ExcitationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External ?
                ExternalExcitationValue.CurrentValue : InternalExcitationValue.CurrentValue;
        }

        protected override IRange GetMaximumRange(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
        {
            // Throws InvalidCastException unless the capabilities implement the RTD
            // ISensorCapabilities, and passes the current SensorParameters snapshot with whatever
            // ExcitationValue UpdateSensor last set.
            return ((ISensorCapabilities)sensorCapabilities)
                .GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        {
            // Converts every double attribute passed in through the temperature unit converter.
            doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverterUtility.ConvertTemperatureUnits);
        }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // Returns the maximum range for the capabilities active on the channel's source.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }

        /// <summary>
        /// Offers two-, three- and four-wire connection, starting at two-wire; ResetSensor later
        /// restricts the list to what the source supports.
        /// </summary>
        private static IEnumAttribute<ResistanceConnectionType> CreateResistanceConnectionAttribute(IDeviceCapabilities deviceCapabilities)
        {
            return AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.LoadValueDuringConfigureOnly, new HelpSource(
                    "AnalogInput.Rtd.SensorConfiguration.ResistanceConnection"),
                new Dictionary<ResistanceConnectionType, string>
                {
                    { ResistanceConnectionType.TwoWire, Strings.TwoWire },
                    { ResistanceConnectionType.ThreeWire, Strings.ThreeWire },
                    { ResistanceConnectionType.FourWire, Strings.FourWire },
                },
                ResistanceConnectionType.TwoWire);
        }

        /// <summary>
        /// Lists External, Internal and None, starting at External, so the numeric external
        /// excitation editor is the one shown at first.
        /// </summary>
        private static IEnumAttribute<ExcitationSource> CreateExcitationSourceAttribute(IDeviceCapabilities deviceCapabilities)
        {
            return AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.LoadValueDuringConfigureOnly, new HelpSource(
                    "AnalogInput.Rtd.SensorConfiguration.ExcitationSource"),
                new Dictionary<ExcitationSource, string>
                {
                    { NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External, Strings.External },
                    { NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.Internal, Strings.Internal },
                    { NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.None, Strings.None },
                },
                NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External);
        }

        private static IEnumAttribute<RtdType> CreateRtdTypeAttribute(IDeviceCapabilities deviceCapabilities)
        {
            // Offers six Pt types plus Custom, defaulting to Pt3750; only Custom brings up the A,
            // B and C editors.
            return AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.LoadValueDuringConfigureOnly,
                new HelpSource("AnalogInput.Rtd.SensorConfiguration.RtdType"),
                new Dictionary<RtdType, string>
                {
                    { NationalInstruments.InstrumentFramework.AnalogInput.RtdType.Pt3750, Strings.RtdTypePt3750 },
                    { NationalInstruments.InstrumentFramework.AnalogInput.RtdType.Pt3851, Strings.RtdTypePt3851 },
                    { NationalInstruments.InstrumentFramework.AnalogInput.RtdType.Pt3911, Strings.RtdTypePt3911 },
                    { NationalInstruments.InstrumentFramework.AnalogInput.RtdType.Pt3916, Strings.RtdTypePt3916 },
                    { NationalInstruments.InstrumentFramework.AnalogInput.RtdType.Pt3920, Strings.RtdTypePt3920 },
                    { NationalInstruments.InstrumentFramework.AnalogInput.RtdType.Pt3928, Strings.RtdTypePt3928 },
                    { NationalInstruments.InstrumentFramework.AnalogInput.RtdType.Custom, Strings.RtdTypeCustom }
                },
                NationalInstruments.InstrumentFramework.AnalogInput.RtdType.Pt3750);
        }
    }
}
