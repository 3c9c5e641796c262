/*
 * Holds voltage sensor settings for an analog input channel: optional internal excitation and an
 * optional linear scale, on top of the range and units kept by the base sensor configuration.
 * Excitation attributes are refilled from the device's sensor capabilities for the channel source
 * whenever the sensor is reset or updated, and they decide which view rows appear. The scale's
 * enabled flag lives in ScaleEnabled. It is copied into the scale parameters before each driver
 * configure, read back on query, and saved as a ScaleType through activeScaleType. Duplicate
 * builds copies by duplicating every attribute and the scale configuration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale.Linear.Internal;
using Strings = NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Voltage.Internal
{
    internal sealed class SensorConfiguration : AnalogInput.Internal.SensorConfiguration, IScalable
    {
        /// <summary>
        /// Owns the linear scale's parameters and attributes. IScalable reads and writes its
        /// ScaleParameters directly.
        /// </summary>
        private readonly ScaleConfiguration linearScaleConfiguration;
        /// <summary>
        /// Serves only as the saved form of ScaleEnabled: Linear when scaling is on, None when it
        /// is off.
        /// </summary>
        private readonly IEnumAttribute<ScaleType> activeScaleType;
        /// <summary>
        /// Formats excitation values for the drop-down labels in volts, with five significant
        /// digits and no metric prefix.
        /// </summary>
        private readonly DoubleValueFormatter doubleValueFormatter;

        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
            : base(deviceCapabilities, uiInformation)
        {
            linearScaleConfiguration = new ScaleConfiguration(deviceCapabilities);
            ExcitationSource = CreateExcitationSourceAttribute(deviceCapabilities);
            doubleValueFormatter = new DoubleValueFormatter(DoubleFormattingMode.SignificantDigits, 5, true, UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Volts), -1, MetricValueFormat.NoPrefix);

            SupportsExcitationConfiguration = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.InvalidateConfiguration,
                new HelpSource(this, nameof(SupportsExcitationConfiguration)), false);
            // Starts with a single NaN entry labelled with an empty string and NaN as the value;
            // UpdateExcitationValue supplies the real choices later. NaN works as a dictionary key
            // because double.Equals treats NaN as equal to itself.
            ExcitationValue = AttributeFactory.CreateEnumCoercibleAttribute<double>(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.CoerceValueWhenReferenced | UpdateBehavior.RefreshViewModel,
                new HelpSource(this, "InternalExcitationValue"), new Dictionary<double, string> { { double.NaN, string.Empty } }, double.NaN);
            ScaleEnabled = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.CoerceValueWhenReferenced | UpdateBehavior.RefreshViewModel,
                new HelpSource(this, "LinearScaleEnabled"), false);
            // On export, this Linear default is replaced by the value derived from ScaleEnabled;
            // reset sets it to None.
            activeScaleType = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.CoerceValueWhenReferenced | UpdateBehavior.RefreshViewModel,
                new HelpSource(this, "ActiveScaleType"), new Dictionary<ScaleType, string>()
                {
                    { ScaleType.None, Strings.None },
                    { ScaleType.Linear, Strings.Linear }
                }, ScaleType.Linear);
        }

        /// <summary>
        /// Copy constructor used by Duplicate. It calls Duplicate on each field and attribute
        /// instead of sharing the clone's references.
        /// </summary>
        private SensorConfiguration(SensorConfiguration clone)
            : base(clone)
        {
            linearScaleConfiguration = clone.linearScaleConfiguration.Duplicate();
            ExcitationSource = clone.ExcitationSource.Duplicate();
            doubleValueFormatter = clone.doubleValueFormatter.Duplicate();

            SupportsExcitationConfiguration = clone.SupportsExcitationConfiguration.Duplicate();
            ExcitationValue = clone.ExcitationValue.Duplicate();
            ScaleEnabled = clone.ScaleEnabled.Duplicate();
            activeScaleType = clone.activeScaleType.Duplicate();
        }

        public IBooleanAttribute ScaleEnabled { get; }

        public IEnumAttribute<ExcitationSource> ExcitationSource { get; }

        public IEnumAttribute<double> ExcitationValue { get; }

        IScaleParameters IScalable.ScaleParameters
        {
            get { return linearScaleConfiguration.ScaleParameters; }
            set { linearScaleConfiguration.ScaleParameters = value; }
        }

        /// <summary>
        /// Built afresh from the current Minimum, Maximum, Units and ExcitationValue on every read,
        /// so each caller sees the latest values. The excitation value is NaN until capabilities
        /// have filled in real choices.
        /// </summary>
        protected override ISensorParameters SensorParameters
        {
            get
            {
                return new SensorParameters(Minimum.CurrentValue, Maximum.CurrentValue, Units.CurrentValue,
                    ExcitationValue.CurrentValue);
            }
        }

        /// <summary>
        /// Set from the device capabilities for the current source; when false, the excitation
        /// group is left out of the view.
        /// </summary>
        private IBooleanAttribute SupportsExcitationConfiguration { get; set; }

        public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            // These three decide which rows CreateSensorViewModelAttributes produces, so a change
            // in any of them alters the layout.
            return new List<IAttribute> { SupportsExcitationConfiguration, ExcitationSource, ExcitationValue };
        }

        public override IChannelParameters CreateChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
        {
            // Uses the excitation-aware channel parameters so that the selected excitation source
            // travels with the channel settings.
            return new ChannelParametersWithExcitation(name, enabled, source, terminalConfiguration, coupling, ExcitationSource.CurrentValue);
        }

        public override AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            return new SensorConfiguration(this);
        }

        public Range<double> CreateScaledRange()
        {
            // Applies the linear scale to the range built from the current SensorParameters.
            return ScalingUtility.CreateScaledRange(SensorParameters, linearScaleConfiguration);
        }

        protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
        {
            // The scale configuration's attributes are appended after the sensor's own.
            var attributesList = new List<IAttribute> { ScaleEnabled, SupportsExcitationConfiguration, ExcitationSource, ExcitationValue };
            attributesList.AddRange(linearScaleConfiguration.CollectSynchronizedAttributes());
            return attributesList;
        }

        protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            var viewModelAttributes = new List<IViewModelAttribute>();

            // The IEPE group appears only when the source supports excitation configuration, and
            // its value row only when the excitation source is not None. For example, Internal
            // gives Source and Value rows, while None gives the Source row alone.
            if (SupportsExcitationConfiguration.CurrentValue)
            {
                var iepeExcitationGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Strings.IepeExcitation, false, false, null, new HelpSource(this, "IEPEExcitationConfigureGroup"));
                var iepeExcitationSubAttributes = new List<IViewModelAttribute> { ExcitationSource.CreateEnumViewModelAttribute(instrument, parent, Strings.Source, EnumControlType.ComboBox) };
                if (ExcitationSource.CurrentValue != NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.None)
                {
                    var excitationValueAttribute = ExcitationValue.CreateEnumViewModelAttribute(instrument, parent, Strings.Value, EnumControlType.ComboBox);
                    iepeExcitationSubAttributes.Add(excitationValueAttribute);
                }
                iepeExcitationGroup.Children = iepeExcitationSubAttributes;
                iepeExcitationGroup.ShowInTable = true;
                viewModelAttributes.Add(iepeExcitationGroup);
            }

            // The linear scale group is always added, with the enable checkbox first and the
            // scale's own rows after it. Unlike the excitation group, it is not shown in the
            // table.
            var linearScaleGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Strings.LinearScale, false, false, null, new HelpSource(this, "LinearScaleConfigurationGroup"));
            var linearScaleSubAttributes = new List<IViewModelAttribute> { ScaleEnabled.CreateBooleanViewModelAttribute(instrument, parent, Strings.EnableScale) };
            linearScaleSubAttributes.AddRange(linearScaleConfiguration.CreateViewModelAttributes(instrument, parent));
            linearScaleGroup.Children = linearScaleSubAttributes;
            linearScaleGroup.ShowInTable = false;
            viewModelAttributes.Add(linearScaleGroup);

            return viewModelAttributes;
        }

        protected override void ConfigureSensor(IDriverOperations driverOperations, IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation)
        {
            var scaleParameters = linearScaleConfiguration.ScaleParameters;
            // The enabled flag is stored in ScaleEnabled, so it is written into the scale
            // parameters just before they go to the driver.
            scaleParameters.Enabled = ScaleEnabled.CurrentValue;
            if (scaleParameters.Enabled)
            {
                // With scaling on, the sensor range is adjusted through the scale configuration
                // before the driver call; with scaling off, the range is sent unchanged.
                sensorParameters.AdjustRange(linearScaleConfiguration);
            }

            driverOperations.ConfigureSensor(channelParameters, sensorParameters, scaleParameters, updateInformation);
        }

        protected override void QuerySensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters baseChannelParameters, out ISensorParameters baseSensorParameters)
        {
            driverOperations.QuerySensor(sensorName, SensorType, out baseChannelParameters, out baseSensorParameters, out IScaleParameters scaleParameters);

            // Driver results replace the scale parameters, and their enabled flag is mirrored back
            // into ScaleEnabled.
            linearScaleConfiguration.ScaleParameters = scaleParameters;
            ScaleEnabled.CurrentValue = scaleParameters.Enabled;
        }

        protected override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, Newtonsoft.Json.Linq.JContainer container, bool export)
        {
            // The order of steps differs by direction. On export, activeScaleType is derived from
            // ScaleEnabled before it is written. On import, it is read first and ScaleEnabled is
            // derived from it, so the saved ScaleType and the flag match.
            if (export)
            {
                activeScaleType.CurrentValue = ScaleEnabled.CurrentValue ? ScaleType.Linear : ScaleType.None;
                lexicon.ExchangeConfiguration(container, lexicon.ActiveScaleType, activeScaleType, export);
            }
            else
            {
                lexicon.ExchangeConfiguration(container, lexicon.ActiveScaleType, activeScaleType, export);
                // Any value other than Linear, including None, turns scaling off.
                ScaleEnabled.CurrentValue = activeScaleType.CurrentValue == ScaleType.Linear;
            }

            // Excitation source, excitation value and the scale's own settings are exchanged in
            // the same order for export and import.
            lexicon.ExchangeConfiguration(container, lexicon.ExcitationSource, ExcitationSource, export);
            lexicon.ExchangeConfiguration(container, lexicon.InternalExcitationValue, ExcitationValue, export);

            linearScaleConfiguration.ExchangeConfiguration(lexicon, container, export);
        }

        protected override void ResetSensor(AnalogInput.ISensorCapabilities sensorCapabilities, string source)
        {
            // Reset turns scaling off, refreshes the excitation choices for the given source, and
            // then resets the scale settings.
            ScaleEnabled.CurrentValue = false;
            activeScaleType.CurrentValue = ScaleType.None;

            UpdateSensorExcitation(sensorCapabilities, source);
            linearScaleConfiguration.Reset();
        }

        protected override void UpdateSensor(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels)
        {
            // Only excitation depends on the channel here; the channel's source picks which
            // capabilities are queried.
            UpdateSensorExcitation(sensorCapabilities, channelParameters.Source);
        }

        protected override IRange GetMaximumRange(AnalogInput.ISensorCapabilities sensorCapabilities,
            IChannelParameters channelParameters)
        {
            // Cast to the voltage-specific capabilities; any other implementation makes it throw
            // InvalidCastException.
            var voltageSensorCapabilities = (ISensorCapabilities) sensorCapabilities;
            return voltageSensorCapabilities.GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        /// <summary>
        /// Does nothing, so voltage double attributes keep their values when the units change.
        /// </summary>
        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        { }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // The adjusted range is the maximum range for the capabilities active on the channel's
            // source.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }

        private static IEnumAttribute<ExcitationSource> CreateExcitationSourceAttribute(IDeviceCapabilities deviceCapabilities)
        {
            // Offers Internal and None, with None as the default; UpdateExcitationSource later
            // narrows these choices.
            return AttributeFactory.CreateEnumCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.CoerceValueWhenReferenced | UpdateBehavior.RefreshViewModel,
                new HelpSource("AnalogInput.Rtd.SensorConfiguration.ExcitationSource"),
                new Dictionary<ExcitationSource, string>
                {
                    {NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.Internal, Strings.Internal},
                    {NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.None, Strings.None}
                }, AnalogInput.ExcitationSource.None);
        }
        
        private void UpdateSensorExcitation(AnalogInput.ISensorCapabilities sensorCapabilities, string source)
        {
            var voltageSensorCapabilities = (ISensorCapabilities) sensorCapabilities;
            // The support flag is set first, then the source and value lists are refreshed, all
            // from capabilities for the same source.
            SupportsExcitationConfiguration.CurrentValue = voltageSensorCapabilities.SupportsExcitationConfiguration(source);
            UpdateExcitationSource(voltageSensorCapabilities, source);
            UpdateExcitationValue(voltageSensorCapabilities, source);
        }

        private void UpdateExcitationSource(ISensorCapabilities sensorCapabilities, string source)
        {
            var supportedExcitationSources = sensorCapabilities.GetSupportedExcitationSources(source);
            var supportedEnumValues = new Dictionary<ExcitationSource, IEnumValueInformation>();
            foreach (var excitationSource in supportedExcitationSources)
            {
                // The label is looked up in the string resources by the enum member's name, and
                // ResourceManager.GetString returns null when no such resource exists.
                var value = new EnumValueInformation
                {
                    Enabled = true,
                    ValueAsString = Strings.ResourceManager.GetString(excitationSource.ToString(), Strings.Culture)
                };
                // If the capabilities report the same source twice, Dictionary.Add throws
                // ArgumentException.
                supportedEnumValues.Add(excitationSource, value);
            }
            // Replaces the offered sources with only those the capabilities report for this
            // source.
            ExcitationSource.UpdateSupportedEnumValueInformationPairs(supportedEnumValues);
        }

        private void UpdateExcitationValue(ISensorCapabilities sensorCapabilities, string source)
        {
            var supportedInternalExcitationValues = sensorCapabilities.GetSupportedInternalExcitationValues(source);
            var supportedEnumValues = new Dictionary<double, IEnumValueInformation>();
            foreach (var internalExcitationValue in supportedInternalExcitationValues)
            {
                var value = new EnumValueInformation
                {
                    Enabled = true,
                    ValueAsString = doubleValueFormatter.FormatValueWithUnit(internalExcitationValue, new ValuePresenterArgs(null, CultureInfo.CurrentUICulture))
                };
                // A duplicate value from the capabilities would make Dictionary.Add throw
                // ArgumentException.
                supportedEnumValues.Add(internalExcitationValue, value);
            }

            //Default to the value current value if supported. If not, default to supported default value
            var defaultExcitationValue = supportedEnumValues.ContainsKey(ExcitationValue.CurrentValue)
                ? ExcitationValue.CurrentValue
                : sensorCapabilities.GetDefaultInternalExcitationValue(source);

            // The current value is kept while it is still supported; otherwise the device default
            // for the source is used. With choices 2 and 4 and a current value of 4, the value
            // stays 4. With a current value of NaN, which is not among the choices, the default is
            // taken.
            ExcitationValue.UpdateSupportedEnumValueInformationPairsAndValue(supportedEnumValues, defaultExcitationValue);
        }
    }
}
