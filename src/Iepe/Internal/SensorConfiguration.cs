/*
 * Shared configuration for IEPE sensors: it handles the excitation source and the excitation
 * current, while derived sensors supply their own attributes through abstract hooks. Reset,
 * update, query, import and export, attribute collection and view building each combine the
 * excitation work with a call to the matching hook. The excitation source choices are narrowed to
 * what the active capabilities support for the channel's source. The excitation current list
 * starts with only the default of 0 and is rebuilt from the supported currents on configure and
 * query. One formatter turns current values into display labels.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

using AttributeConstants = NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Internal
{
    internal abstract class SensorConfiguration : NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration
    {
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
            : base(deviceCapabilities, uiInformation)
        {
            // One formatter is built per instance and shared by clones; it renders currents with
            // five significant digits and a single SI prefix, in amps.
            doubleValueFormatter =
            new DoubleValueFormatter(formatMode: DoubleFormattingMode.EngineeringUseSingleSISymbol,
                                     significantDigits: 5,
                                     removeTrailingZeros: true,
                                     unitsAccessor:
                                     UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Amps));

            // Starts at Internal with all three labels; UpdateExcitationSource later replaces the
            // choices with what the capabilities report for a source.
            IepeExcitationSource = AttributeFactory.CreateEnumCoercibleAttribute(
             AttributeAccessBehavior.MonitorModeReadOnly,
             UpdateBehavior.RunModeExternal,
             new HelpSource("AnalogInput.Iepe.SensorConfiguration.IepeExcitationSource"),
             new Dictionary<ExcitationSource, string>
             {
               { ExcitationSource.Internal, AttributeConstants.Internal },
               { ExcitationSource.External, AttributeConstants.External },
               { ExcitationSource.None,     AttributeConstants.None }
             },
             ExcitationSource.Internal);

            // Needs doubleValueFormatter to be set above; formatting the default through it gives
            // the same label style as the currents added later by CreateEnumValuePairs.
            string formattedDefaultValue =
              doubleValueFormatter.FormatValueWithUnit(DefaultExcitationCurrent,
                                                       new ValuePresenterArgs(null,
                                                                              CultureInfo.CurrentUICulture));

            // The only initial choice is the default current, 0; RepairMutatedEnumAttributes swaps
            // in the source's supported values.
            IepeExcitationCurrentValue = AttributeFactory.CreateEnumCoercibleAttribute(
              AttributeAccessBehavior.MonitorModeReadOnly,
              UpdateBehavior.RunModeExternal,
              new HelpSource("AnalogInput.Iepe.SensorConfiguration.IepeExcitationCurrentValue"),
              new Dictionary<double, string>
              {
                { DefaultExcitationCurrent, formattedDefaultValue }
              },
              DefaultExcitationCurrent);
        }

        /// <summary>
        /// Copy constructor: the two excitation attributes come from their own Duplicate calls.
        /// </summary>
        public SensorConfiguration(SensorConfiguration clone)
            : base(clone)
        {
            IepeExcitationSource       = clone.IepeExcitationSource.Duplicate();
            IepeExcitationCurrentValue = clone.IepeExcitationCurrentValue.Duplicate();

            doubleValueFormatter = clone.doubleValueFormatter ;
        }

        /// <summary>
        /// Hooks for derived sensors, each called from the base override of the matching step;
        /// QueryIepeSensor has to assign both out parameters, which QuerySensor then reads.
        /// </summary>
        protected abstract IEnumerable<IAttribute> CollectSynchronizedIepeSensorAttributes();

        protected abstract IEnumerable<IViewModelAttribute> CreateIepeSensorViewModelAttributes(IInstrument      instrument,
                                                                                                IGroupViewModelAttribute parent);

        protected abstract void ResetIepeSensor(ISensorCapabilities iepeSensorCapabilities,string source);

        protected abstract void UpdateIepeSensor(ISensorCapabilities sensorCapabilities, string source);

        protected abstract void QueryIepeSensor(string                  sensorName,
                                                IDriverOperations       driverOperations,
                                                out IChannelParameters  channelParameters,
                                                out ISensorParameters   sensorParameters);

        protected abstract void ExchangeIepeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export);

        protected abstract IRange GetMaximumIepeRange(ISensorCapabilities iepeSensorCapabilities, IChannelParameters channelParameters);

        public IEnumAttribute<ExcitationSource> IepeExcitationSource { get; }

        public IEnumAttribute<double> IepeExcitationCurrentValue { get; }

        /// <summary>
        /// Only the excitation source is reported as changing the layout.
        /// </summary>
        public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            return new List<IAttribute>()
            {
                IepeExcitationSource
            };
        }

        public override IChannelParameters CreateChannelParameters(string      name,
                                                                   bool        enabled,
                                                                   string      source,
                                                                   TerminalConfiguration terminalConfiguration,
                                                                   Coupling    coupling)
        {
            // The channel parameters carry the excitation source and current as they are currently
            // selected in the attributes.
            return new ChannelParameters(name, enabled, source, terminalConfiguration, coupling, IepeExcitationSource.CurrentValue, IepeExcitationCurrentValue.CurrentValue);
        }

        protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
        {
            var synchronizedAttributes = new List<IAttribute>
            {
                IepeExcitationSource,
                IepeExcitationCurrentValue
            };

            // The excitation attributes come first, and the derived sensor's attributes follow in
            // its own order.
            synchronizedAttributes.AddRange(CollectSynchronizedIepeSensorAttributes());

            return synchronizedAttributes;
        }

        protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument      instrument,
                                                                                            IGroupViewModelAttribute parent)
        {
            var viewModelAttributes = new List<IViewModelAttribute>
            {
                IepeExcitationSource.CreateEnumViewModelAttribute(instrument,
                                                                  parent,
                                                                  Strings.ExcitationSource,
                                                                  EnumControlType.ComboBox),
                IepeExcitationCurrentValue.CreateEnumViewModelAttribute(instrument,
                                                                        parent,
                                                                        Strings.ExcitationValue,
                                                                        EnumControlType.ComboBox)
            };
            // View order is the excitation source combo, then the excitation current combo, then
            // the derived sensor's items.
            viewModelAttributes.AddRange(CreateIepeSensorViewModelAttributes(instrument, parent));

            return viewModelAttributes;
        }

        protected override void ResetSensor(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities, string source)
        {
            // Direct cast, so capabilities that are not IEPE throw InvalidCastException.
            var iepeSensorCapabilities = (ISensorCapabilities) sensorCapabilities;

            // The source choices are narrowed before the current is reset to 0 and the derived
            // sensor resets its own values.
            UpdateExcitationSource(iepeSensorCapabilities, source);
            ResetExcitationCurrent();
            ResetIepeSensor(iepeSensorCapabilities, source);
        }

        protected override void UpdateSensor(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities,
            IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels)
        {
            var iepeSensorCapabilities = (ISensorCapabilities) sensorCapabilities;

            // Update narrows the source choices and lets the derived sensor react, but leaves the
            // excitation current alone; its list is rebuilt in ConfigureSensor and QuerySensor.
            UpdateExcitationSource(iepeSensorCapabilities, channelParameters.Source);
            UpdateIepeSensor(iepeSensorCapabilities, channelParameters.Source);
        }

        protected override void ConfigureSensor(IDriverOperations       driverOperations,
                                                IChannelParameters      channelParameters,
                                                ISensorParameters       sensorParameters,
                                                IUpdateInformation      updateInformation)
        {
            // Rebuilds the excitation current choices for this source before the driver call.
            RepairMutatedEnumAttributes(channelParameters);

            driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
        }

        protected override void QuerySensor(string                     sensorName,
                                            IDriverOperations          driverOperations,
                                            out IChannelParameters     baseChannelParameters,
                                            out ISensorParameters      baseSensorParameters)
        {
            // The derived sensor runs the driver query first so the out parameters exist before
            // the excitation source and current are copied from them.
            QueryIepeSensor(sensorName, driverOperations, out baseChannelParameters, out baseSensorParameters);

            // The base parameters must be this namespace's ChannelParameters; any other type
            // throws InvalidCastException.
            var channelParameters = (ChannelParameters) baseChannelParameters;

            IepeExcitationSource.CurrentValue = channelParameters.ExcitationSource;
            IepeExcitationCurrentValue.CurrentValue = channelParameters.ExcitationValue;

            // Repair runs after the copy, so a queried current the source does not support is
            // replaced: with supported values 0.002 and 0.004, a queried 0.010 gives way to the
            // capabilities' default for that source.
            RepairMutatedEnumAttributes(channelParameters);
        }

        protected override void ExchangeSensorConfiguration(ConfigurationLexicon   lexicon,
                                                            JContainer      container,
                                                            bool            export)
        {
            // Import and export use the same order: excitation source, then excitation current,
            // then the derived sensor's entries.
            lexicon.ExchangeConfiguration(container, lexicon.IepeExcitationSource, IepeExcitationSource, export);
            lexicon.ExchangeConfiguration(container, lexicon.IepeExcitationCurrent, IepeExcitationCurrentValue, export);

            ExchangeIepeSensorConfiguration(lexicon, container, export);
        }

        protected override IRange GetMaximumRange(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
        {
            // Direct cast, as in ResetSensor; the derived sensor computes the range.
            var iepeSensorCapabilities = (ISensorCapabilities)sensorCapabilities;
            return GetMaximumIepeRange(iepeSensorCapabilities, channelParameters);
        }

        private void UpdateExcitationSource(ISensorCapabilities iepeSensorCapabilities, string source)
        {
            // The supported sources are read once into a list for the loop.
            var supportedSources = iepeSensorCapabilities.GetSupportedIepeExcitationSources(source).ToList();

            var newEnumValueInformationByValue = new Dictionary<ExcitationSource, IEnumValueInformation>();

            foreach (var supportedSource in supportedSources)
            {
                var enumValueInformation = new EnumValueInformation()
                {
                    Enabled       = true,
                    ValueAsString = Strings.ResourceManager.GetString(supportedSource.ToString(), Strings.Culture)
                };

                // Add throws ArgumentException if the capabilities report the same source twice.
                newEnumValueInformationByValue.Add(supportedSource, enumValueInformation);
            }

            // The choices are replaced as a whole with the ones built here.
            IepeExcitationSource.UpdateSupportedEnumValueInformationPairs(newEnumValueInformationByValue);
        }

        private void ResetExcitationCurrent()
        {
            // Sets 0 without checking the supported list; RepairMutatedEnumAttributes deals with
            // that on configure or query.
            IepeExcitationCurrentValue.CurrentValue = DefaultExcitationCurrent;
        }

        /// <summary>
        /// Rebuilds the excitation current choices from what the active capabilities report for
        /// the channel source; the current value is kept when it is still supported, and
        /// otherwise falls back to the default for this source.
        /// </summary>
        private void RepairMutatedEnumAttributes(IChannelParameters channelParameters)
        {
            var iepeSensorCapabilities = (ISensorCapabilities) GetActiveSensorCapabilities(channelParameters.Source);
            // Keys are the raw double currents, so ContainsKey below matches only values that are
            // exactly equal.
            var supportedEnumValues    = CreateEnumValuePairs(iepeSensorCapabilities.GetSupportedIepeExcitationCurrentValues(channelParameters.Source));

            var excitationCurrentValue = supportedEnumValues.ContainsKey(IepeExcitationCurrentValue.CurrentValue)
                ? IepeExcitationCurrentValue.CurrentValue
                : iepeSensorCapabilities.GetDefaultIepeExcitationCurrentValue(DeviceCapabilities, channelParameters.Source, SensorParameters);

            // Choices and value go in one call, replacing the list built in the constructor or by
            // an earlier repair.
            IepeExcitationCurrentValue.UpdateSupportedEnumValueInformationPairsAndValue(supportedEnumValues, excitationCurrentValue);
        }

        private Dictionary<double, IEnumValueInformation> CreateEnumValuePairs(IEnumerable<double> supportedExcitationValues)
        {
            var enumPairs = new Dictionary<double, IEnumValueInformation>();
            foreach (var excitationValue in supportedExcitationValues)
            {
                var enumValueInformation = new EnumValueInformation()
                {
                    Enabled       = true,
                    ValueAsString = doubleValueFormatter.FormatValueWithUnit(excitationValue, new ValuePresenterArgs(null,
                                                                                                                     CultureInfo
                                                                                                                     .CurrentUICulture
                                                                                                                    ))
                };
                // Add throws ArgumentException on a duplicate current value.
                enumPairs.Add(excitationValue, enumValueInformation);
            }
            return enumPairs;
        }

        /// <summary>
        /// Initial choice and reset value for the excitation current.
        /// </summary>
        private const double DefaultExcitationCurrent = 0;
        private readonly DoubleValueFormatter doubleValueFormatter;
    }
}
