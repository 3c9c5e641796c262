/*
 * Holds the resistance settings (wire connection type, excitation source and excitation value) as
 * attributes on top of the shared sensor configuration base, which calls the overrides here to
 * reset, update, query, configure, clone and import or export them. Two separate excitation-value
 * attributes exist, a free numeric one for External and an enumerated one for the other sources.
 * The excitation source decides which of the two feeds the sensor parameters and which is shown in
 * the view. The choices offered for connection type, excitation source and internal value are
 * narrowed from device and sensor capabilities for the chosen source.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Resistance.Internal
{
    internal sealed class SensorConfiguration : AnalogInput.Internal.SensorConfiguration
    {
        /// <summary>
        /// Attributes start with placeholder choices until ResetSensor narrows them for a real
        /// source. The connection and source attributes list every enum value. The internal
        /// excitation value has NaN, with an empty label, as its only choice and current value.
        /// </summary>
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
            : base(deviceCapabilities, uiInformation)
        {
            ResistanceConnection = CreateResistanceConnectionAttribute(deviceCapabilities);
            ExcitationSource = CreateExcitationSourceAttribute(deviceCapabilities);

            var helpSource = new HelpSource(this, "ExternalExcitationValue");
            ExternalExcitationValue = AttributeFactory.CreateDoubleCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ModifyNotAllowed,
                helpSource,
                UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.None),
                0d,
                1d,
                1d);

            helpSource = new HelpSource(this, "InternalExcitationValue");
            InternalExcitationValue = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ModifyNotAllowed,
                helpSource,
                new Dictionary<double, string> { { double.NaN, string.Empty } },
                double.NaN);
        }

        /// <summary>
        /// Used by Duplicate. Each attribute goes through its own Duplicate call instead of being
        /// assigned by reference.
        /// </summary>
        private SensorConfiguration(SensorConfiguration clone) : base(clone)
        {
            ResistanceConnection = clone.ResistanceConnection.Duplicate();
            ExcitationSource = clone.ExcitationSource.Duplicate();
            ExternalExcitationValue = clone.ExternalExcitationValue.Duplicate();
            InternalExcitationValue = clone.InternalExcitationValue.Duplicate();
        }

        public IEnumAttribute<ResistanceConnectionType> ResistanceConnection { get; }

        public IEnumAttribute<ExcitationSource> ExcitationSource { get; }

        public IDoubleAttribute ExternalExcitationValue { get; }

        public IEnumAttribute<double> InternalExcitationValue { get; }

        /// <summary>
        /// Built anew on every read from the current attribute values, so it reflects any change
        /// made just before it, for example partway through ResetSensor. Minimum, Maximum and Units
        /// come from the base class.
        /// </summary>
        protected override ISensorParameters SensorParameters => new SensorParameters(
            Minimum.CurrentValue,
            Maximum.CurrentValue,
            Units.CurrentValue,
            ResistanceConnection.CurrentValue,
            ExcitationValue);

        /// <summary>
        /// External reads the numeric external value. Any other source, Internal or None, reads the
        /// enumerated internal value, which is still NaN if ResetSensor has never filled it.
        /// </summary>
        private double ExcitationValue => ExcitationSource.CurrentValue == AnalogInput.ExcitationSource.External ?
            ExternalExcitationValue.CurrentValue :
            InternalExcitationValue.CurrentValue;

        public override IChannelParameters CreateChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
        {
            // The excitation source travels in the channel parameters, while the excitation value
            // travels in the sensor parameters.
            return new ChannelParametersWithExcitation(name, enabled, source, terminalConfiguration, coupling, ExcitationSource.CurrentValue);
        }

        public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            // Only the excitation source is listed, because changing it switches which
            // excitation-value editor CreateSensorViewModelAttributes returns.
            return new List<IAttribute>
            {
                ExcitationSource
            };
        }

        public override AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            return new SensorConfiguration(this);
        }

        protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
        {
            // All four resistance attributes are listed, including whichever excitation value is
            // inactive for the current source.
            return new List<IAttribute> { ResistanceConnection, ExcitationSource, InternalExcitationValue, ExternalExcitationValue };
        }

        protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            IViewModelAttribute excitationValueViewModelAttribute;
            // Only one excitation-value editor is shown. A source of None falls to the internal
            // editor, the same as Internal.
            if (ExcitationSource.CurrentValue == AnalogInput.ExcitationSource.External)
            {
                excitationValueViewModelAttribute = ExternalExcitationValue.CreateDoubleViewModelAttribute(instrument, parent, Strings.ExcitationValue);
            }
            else
            {
                excitationValueViewModelAttribute = InternalExcitationValue.CreateEnumViewModelAttribute(instrument, parent, Strings.ExcitationValue);
            }
            return new List<IViewModelAttribute>
            {
                ResistanceConnection.CreateEnumViewModelAttribute(instrument, parent, Strings.Configuration),
                ExcitationSource.CreateEnumViewModelAttribute(instrument, parent, Strings.ExcitationSource),
                excitationValueViewModelAttribute
            };
        }

        protected override void ConfigureSensor(IDriverOperations driverOperations, IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation)
        {
            driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
        }

        protected override void QuerySensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters baseChannelParameters, out ISensorParameters baseSensorParameters)
        {
            driverOperations.QuerySensor(sensorName, SensorType, out baseChannelParameters, out baseSensorParameters);
            // These casts assume the driver returned resistance sensor parameters and channel
            // parameters carrying excitation. Any other type throws InvalidCastException.
            var sensorParameters = (SensorParameters)baseSensorParameters;
            var channelParameters = (ChannelParametersWithExcitation)baseChannelParameters;

            ResistanceConnection.CurrentValue = sensorParameters.ResistanceConnection;
            ExcitationSource.CurrentValue = channelParameters.ExcitationSource;

            // Only the value attribute that matches the queried source is written. With source
            // None, neither is touched and both keep their previous values.
            if (ExcitationSource.CurrentValue == AnalogInput.ExcitationSource.External)
            {
                ExternalExcitationValue.CurrentValue = sensorParameters.ExcitationValue;
            }
            else if (ExcitationSource.CurrentValue == AnalogInput.ExcitationSource.Internal)
            {
                InternalExcitationValue.CurrentValue = sensorParameters.ExcitationValue;
            }
        }

        protected override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Both excitation values are exchanged whatever the current source is, so the inactive
            // one is also carried through export and import.
            lexicon.ExchangeConfiguration(container, lexicon.ResistanceConnection, ResistanceConnection, export);
            lexicon.ExchangeConfiguration(container, lexicon.ExcitationSource, ExcitationSource, export);
            lexicon.ExchangeConfiguration(container, lexicon.ExternalExcitationValue, ExternalExcitationValue, export);
            lexicon.ExchangeConfiguration(container, lexicon.InternalExcitationValue, InternalExcitationValue, export);
        }

        protected override void ResetSensor(AnalogInput.ISensorCapabilities sensorCapabilities, string source)
        {
            // Only the excitation value of these default parameters is used. It resets the
            // external excitation value every time, whatever source is selected.
            var sensorParameters = SensorCapabilities.DefaultSensorParameters;

            var resistanceSensorCapabilities = (ISensorCapabilities)sensorCapabilities;
            ExternalExcitationValue.CurrentValue = sensorParameters.ExcitationValue;
            var sourceCapabilities = (ISourceCapabilities)DeviceCapabilities.CapabilitiesForSource(source);

            // Labels for the choices are looked up in resources by enum name. ResourceManager
            // returns null for a name it does not find.
            var supportedResistanceConnectionTypes = resistanceSensorCapabilities.GetSupportedResistanceConnectionTypes(source);
            // Keeps the current connection type if the source still supports it, otherwise takes
            // the first supported one. For example, FourWire with supported {TwoWire, ThreeWire}
            // becomes TwoWire. An empty supported list makes First throw.
            ResistanceConnection.UpdateSupportedValues(
                supportedResistanceConnectionTypes,
                value => new EnumValueInformation
                {
                    Enabled = true,
                    ValueAsString = Strings.ResourceManager.GetString(value.ToString(), Strings.Culture)
                },
                supportedResistanceConnectionTypes.Contains(ResistanceConnection.CurrentValue) ? ResistanceConnection.CurrentValue : supportedResistanceConnectionTypes.First());

            // Refreshes the offered sources and re-chooses the current source before the internal
            // values are handled below. This matters because SensorParameters, used in the next
            // queries, depends on the selected source through ExcitationValue.
            ResetExcitationSourceAttribute(resistanceSensorCapabilities, source);
            // Queried after the connection type is reset, so it reflects the new connection type,
            // as the excitation source just reset does.
            var supportedExcitationSources = sourceCapabilities.GetSupportedCurrentExcitationSourcesForSensor(SensorParameters);

            // Internal values are refreshed only when Internal is among the supported sources,
            // even if another source is currently selected. Otherwise the attribute keeps its old
            // choices and value, possibly the initial NaN.
            if (supportedExcitationSources.Contains(AnalogInput.ExcitationSource.Internal))
            {
                var supportedInternalExcitationValues = sourceCapabilities.GetDiscreteExcitationValuesForSensor(SensorParameters);
                // Labels use the external attribute's formatter, so internal values display with
                // the same unit formatting as the external one. The current value is kept if it is
                // still offered, otherwise the first discrete value is taken. An empty list makes
                // First throw.
                InternalExcitationValue.UpdateSupportedValues(
                    supportedInternalExcitationValues,
                    value => new EnumValueInformation
                    {
                        Enabled = true,
                        ValueAsString = ((IMeasurementValueFormatter)ExternalExcitationValue.ValueFormatter).FormatValueWithUnit(value, new ValuePresenterArgs(null, CultureInfo.CurrentUICulture))
                    },
                    supportedInternalExcitationValues.Contains(InternalExcitationValue.CurrentValue) ? InternalExcitationValue.CurrentValue : supportedInternalExcitationValues.First());
            }
        }

        protected override void UpdateSensor(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels)
        {
            var resistanceSensorCapabilities = (ISensorCapabilities)sensorCapabilities;
            // Only the offered excitation sources are refreshed here. Unlike
            // ResetExcitationSourceAttribute, the current source is not re-chosen afterwards.
            UpdateExcitationSourceAttribute(resistanceSensorCapabilities, channelParameters.Source);
        }

        protected override IRange GetMaximumRange(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
        {
            var resistanceSensorCapabilities = (ISensorCapabilities)sensorCapabilities;
            // The range is computed from the current SensorParameters, so it depends on the
            // connection type and the active excitation value.
            return resistanceSensorCapabilities.GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        /// <summary>
        /// Left empty, so a units change leaves every double attribute's value as it is.
        /// </summary>
        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        {
            //No-op
        }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // Resolves the capabilities active for the channel's source and delegates to
            // GetMaximumRange, so the adjusted range equals the maximum range for that source.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }

        /// <summary>
        /// All three wire types are offered and TwoWire is selected until ResetSensor narrows the
        /// choices to what the source supports.
        /// </summary>
        private static IEnumAttribute<ResistanceConnectionType> CreateResistanceConnectionAttribute(IDeviceCapabilities deviceCapabilities)
        {
            var helpSource = new HelpSource("AnalogInput.Resistance.SensorConfiguration.ResistanceConnection");
            var supportedValues = new Dictionary<ResistanceConnectionType, string>
            {
                { ResistanceConnectionType.TwoWire, Strings.TwoWire },
                { ResistanceConnectionType.ThreeWire, Strings.ThreeWire },
                { ResistanceConnectionType.FourWire, Strings.FourWire }
            };
            return AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ModifyNotAllowed,
                helpSource,
                supportedValues,
                ResistanceConnectionType.TwoWire);
        }

        /// <summary>
        /// All three sources are offered and External is selected until
        /// UpdateExcitationSourceAttribute replaces the choices with the supported set.
        /// </summary>
        private static IEnumAttribute<ExcitationSource> CreateExcitationSourceAttribute(IDeviceCapabilities deviceCapabilities)
        {
            var helpSource = new HelpSource("AnalogInput.Resistance.SensorConfiguration.ExcitationSource");

            var supportedValues = new Dictionary<ExcitationSource, string>
            {
                { AnalogInput.ExcitationSource.External, Strings.External },
                { AnalogInput.ExcitationSource.Internal, Strings.Internal },
                { AnalogInput.ExcitationSource.None, Strings.None }
            };

            return AttributeFactory.CreateEnumCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.ModifyNotAllowed,
                helpSource,
                supportedValues,
                AnalogInput.ExcitationSource.External);
        }

        private void ResetExcitationSourceAttribute(ISensorCapabilities sensorCapabilities, string source)
        {
            // The offered sources are refreshed first, so the current value is checked against the
            // new set rather than the old one.
            UpdateExcitationSourceAttribute(sensorCapabilities, source);
            var supportedExcitationSources = ExcitationSource.SupportedEnumValueInformationPairs.Keys;
            // Keeps the current source if it is still offered, otherwise takes the first key. An
            // empty set makes First throw.
            var defaultExcitationSource = supportedExcitationSources.Contains(ExcitationSource.CurrentValue) ? ExcitationSource.CurrentValue : supportedExcitationSources.First();
            ExcitationSource.CurrentValue = defaultExcitationSource;
        }

        private void UpdateExcitationSourceAttribute(ISensorCapabilities sensorCapabilities, string source)
        {
            var sourceCapabilities = (ISourceCapabilities)DeviceCapabilities.CapabilitiesForSource(source);
            // The query uses the current SensorParameters, so the connection type and excitation
            // value at call time shape which sources are offered.
            var supportedExcitationSources = sourceCapabilities.GetSupportedCurrentExcitationSourcesForSensor(SensorParameters);
            var enumValueInformationPairs = new Dictionary<ExcitationSource, IEnumValueInformation>();

            // Every supported source is added as enabled, and sources that are not supported are
            // left out. Labels are looked up in resources by enum name, for example the resource
            // named "Internal" for Internal.
            foreach (var excitationSource in supportedExcitationSources)
            {
                var valueInformation = new EnumValueInformation
                {
                    Enabled = true,
                    ValueAsString = Strings.ResourceManager.GetString(excitationSource.ToString(), Strings.Culture)
                };
                enumValueInformationPairs.Add(excitationSource, valueInformation);
            }
            ExcitationSource.UpdateSupportedEnumValueInformationPairs(enumValueInformationPairs);
        }
    }
}
