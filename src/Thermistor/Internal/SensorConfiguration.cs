/*
 * Holds a thermistor channel's sensor settings as attributes: excitation type, resistance
 * connection, excitation source, excitation value, the A, B and C constants, and R1. The base
 * configuration drives it through overrides. ResetSensor and UpdateSensor apply the thermistor
 * capabilities for the channel source, narrowing choices and resetting values. QuerySensor and
 * ExchangeSensorConfiguration load values from the driver or a JSON container. SensorParameters
 * and CreateChannelParameters bundle the current values for ConfigureSensor.
 * PreviousThermistorExcitationType is state shared by the read paths and UpdateSensor: it lets
 * UpdateSensor tell a real change of excitation type, which replaces the excitation value's
 * default, units and bounds, from a type that was only loaded.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermistor.Internal
{
    internal sealed class SensorConfiguration : NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration
    {
        /// <summary>
        /// Upper bound of ExcitationValue in amps while the excitation type is Current.
        /// </summary>
        const double MaximumCurrentExcitation = 1;
        /// <summary>
        /// Voltage excitation has no upper bound, so in voltage mode the range only excludes
        /// negative values.
        /// </summary>
        const double MaximumVoltageExcitation = double.PositiveInfinity;

        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
            : base(deviceCapabilities, uiInformation)
        {
            // The attributes start out consistent with each other: excitation type defaults to
            // Current, and ExcitationValue is created in amps with the 0 to 1 current bound.
            ThermistorExcitationType = CreateThermistorExcitationTypeAttribute(deviceCapabilities);
            ResistanceConnection = CreateResistanceConnectionAttribute(deviceCapabilities);
            ExcitationSource = CreateExcitationSourceAttribute(deviceCapabilities);
            ExcitationValue = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.SynchronizeViewModel,
                new HelpSource(this, "ExcitationValue"),
                UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Amps),
                0,
                MaximumCurrentExcitation,
                MaximumCurrentExcitation
                );
            // The A, B and C constants are unitless and bounded in neither direction, so any
            // finite coefficient is accepted.
            A = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.SynchronizeViewModel,
                new HelpSource(this, "A"),
                UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.None),
                double.NegativeInfinity,
                double.PositiveInfinity,
                double.PositiveInfinity
                );
            B = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.SynchronizeViewModel,
                new HelpSource(this, "B"),
                UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.None),
                double.NegativeInfinity,
                double.PositiveInfinity,
                double.PositiveInfinity
                );
            C = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.SynchronizeViewModel,
                new HelpSource(this, "C"),
                UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.None),
                double.NegativeInfinity,
                double.PositiveInfinity,
                double.PositiveInfinity
                );
            // R1 is in ohms with a lower bound of 0, so a negative resistance is excluded.
            R1 = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.SynchronizeViewModel,
                new HelpSource(this, "R1"),
                UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Ohms),
                0,
                double.PositiveInfinity,
                double.PositiveInfinity
                );
        }

        /// <summary>
        /// Backs Duplicate: the base part is copied by the base constructor, and each thermistor
        /// attribute is replaced by its own Duplicate() result rather than the same instance.
        /// </summary>
        SensorConfiguration(SensorConfiguration clone) :
            base(clone)
        {
            ThermistorExcitationType = clone.ThermistorExcitationType.Duplicate();
            ResistanceConnection = clone.ResistanceConnection.Duplicate();
            ExcitationSource = clone.ExcitationSource.Duplicate();
            ExcitationValue = clone.ExcitationValue.Duplicate();
            A = clone.A.Duplicate();
            B = clone.B.Duplicate();
            C = clone.C.Duplicate();
            R1 = clone.R1.Duplicate();
        }

        public IEnumAttribute<ResistanceConnectionType> ResistanceConnection { get; }

        public IEnumAttribute<ExcitationSource> ExcitationSource { get; }

        public IEnumAttribute<ThermistorExcitationType> ThermistorExcitationType { get; }

        public IDoubleAttribute ExcitationValue { get; }

        public IDoubleAttribute A { get; }

        public IDoubleAttribute B { get; }

        public IDoubleAttribute C { get; }

        public IDoubleAttribute R1 { get; }

        /// <summary>
        /// Built anew on each read from the base Minimum, Maximum and Units and from all thermistor
        /// attributes. ConfigureSensor and GetMaximumRange therefore see the values as they stand
        /// at that moment.
        /// </summary>
        protected override ISensorParameters SensorParameters
        {
            get
            {
                return new SensorParameters(Minimum.CurrentValue, Maximum.CurrentValue, Units.CurrentValue, ResistanceConnection.CurrentValue, ThermistorExcitationType.CurrentValue,
                    ExcitationValue.CurrentValue, R1.CurrentValue, A.CurrentValue, B.CurrentValue, C.CurrentValue);
            }
        }

        /// <summary>
        /// The excitation type as of the last UpdateSensor, query or load; UpdateSensor compares
        /// the current type against it to detect a change.
        /// </summary>
        ThermistorExcitationType PreviousThermistorExcitationType { get; set; }

        /// <summary>
        /// Reports the attributes whose changes call for a new layout;
        /// CreateSensorViewModelAttributes reads the excitation type to decide whether R1 gets a
        /// control.
        /// </summary>
        public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            return new List<IAttribute> { ExcitationSource, ThermistorExcitationType, };
        }

        /// <summary>
        /// The excitation source chosen in this configuration travels in the channel parameters
        /// rather than the sensor parameters, and QuerySensor reads it back from there.
        /// </summary>
        public override IChannelParameters CreateChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
        {
            return new ChannelParametersWithExcitation(name, enabled, source, terminalConfiguration, coupling, ExcitationSource.CurrentValue);
        }

        public override NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            return new SensorConfiguration(this);
        }

        /// <summary>
        /// Lists all eight thermistor attributes for the base class's synchronization; a new
        /// thermistor attribute must be added here as well as to the copy constructor and the
        /// exchange.
        /// </summary>
        protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
        {
            return new List<IAttribute>{
                ThermistorExcitationType,
                ResistanceConnection,
                ExcitationSource,
                ExcitationValue,
                A,
                B,
                C,
                R1
            };
        }

        protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            var viewModelAttributes = new List<IViewModelAttribute>();

            // Controls are added in a fixed order: excitation type, connection, excitation source
            // and value, then the A, B and C constants, and R1 last.
            viewModelAttributes.Add(ThermistorExcitationType.CreateEnumViewModelAttribute(instrument, parent,
                 Strings.ExcitationType,
                 EnumControlType.DropdownComboBox));
            viewModelAttributes.Add(ResistanceConnection.CreateEnumViewModelAttribute(instrument, parent,
                 Strings.Configuration,
                 EnumControlType.DropdownComboBox));
            if (ThermistorExcitationType.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Current)
            {
                viewModelAttributes.Add(ExcitationSource.CreateEnumViewModelAttribute(instrument, parent,
                    Strings.ExcitationSource,
                    EnumControlType.DropdownComboBox));
                // The value control shows whatever units and bounds ExcitationValue currently has,
                // which FollowReadExcitationType or UpdateSensor set from the excitation type.
                viewModelAttributes.Add(ExcitationValue.CreateDoubleViewModelAttribute(instrument, parent, Strings.ExcitationValue));
            }
            else
            {
                viewModelAttributes.Add(ExcitationSource.CreateEnumViewModelAttribute(instrument, parent,
                    Strings.ExcitationSource,
                    EnumControlType.DropdownComboBox));
                viewModelAttributes.Add(ExcitationValue.CreateDoubleViewModelAttribute(instrument, parent, Strings.ExcitationValue));
            }
            viewModelAttributes.Add(A.CreateDoubleViewModelAttribute(instrument, parent, Strings.ThermistorAConstant));
            viewModelAttributes.Add(B.CreateDoubleViewModelAttribute(instrument, parent, Strings.ThermistorBConstant));
            viewModelAttributes.Add(C.CreateDoubleViewModelAttribute(instrument, parent, Strings.ThermistorCConstant));
            // R1 gets a control only under voltage excitation. In current mode it stays in the
            // model, in SensorParameters and in the exchanged configuration, but cannot be edited.
            if (ThermistorExcitationType.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Voltage)
                viewModelAttributes.Add(R1.CreateDoubleViewModelAttribute(instrument, parent, Strings.ThermistorR1));

            return viewModelAttributes;
        }

        protected override void ConfigureSensor(IDriverOperations driverOperations, IChannelParameters channelParameters, ISensorParameters sensorParameters,
            IUpdateInformation updateInformation)
        {
            driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
        }

        protected override void QuerySensor(string sensorName,
            IDriverOperations driverOperations, out IChannelParameters baseChannelParameters,
            out ISensorParameters baseSensorParameters)
        {
            // The driver fills both out parameters. The casts below require thermistor sensor
            // parameters and channel parameters with excitation, and throw InvalidCastException
            // for any other kind.
            driverOperations.QuerySensor(sensorName, SensorType,
                out baseChannelParameters, out baseSensorParameters);
            var thermistorSensorParameters = (SensorParameters) baseSensorParameters;
            var excitationChannelParameters = (ChannelParametersWithExcitation) baseChannelParameters;
            ThermistorExcitationType.CurrentValue = thermistorSensorParameters.ThermistorExcitationType;
            // This runs before ExcitationValue is assigned, so the value is taken under the read
            // type's units and bounds. For example, reading Voltage with 2.5 while the attribute
            // still held the 1 amp current bound would otherwise put 2.5 against that bound.
            FollowReadExcitationType();
            ResistanceConnection.CurrentValue = thermistorSensorParameters.ResistanceConnection;
            ExcitationSource.CurrentValue = excitationChannelParameters.ExcitationSource;
            ExcitationValue.CurrentValue = thermistorSensorParameters.ExcitationValue;
            A.CurrentValue = thermistorSensorParameters.A;
            B.CurrentValue = thermistorSensorParameters.B;
            C.CurrentValue = thermistorSensorParameters.C;
            R1.CurrentValue = thermistorSensorParameters.R1;
        }

        protected override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
        {
            lexicon.ExchangeConfiguration(container, lexicon.ThermistorExcitationType, ThermistorExcitationType, export);
            // Only on import: the type just read must set the previous type and ExcitationValue's
            // range before ExcitationValue is exchanged a few steps later. On export the
            // attributes are only written out, so nothing needs adjusting.
            if (!export)
            {
                FollowReadExcitationType();
            }
            lexicon.ExchangeConfiguration(container, lexicon.ResistanceConnection, ResistanceConnection, export);
            lexicon.ExchangeConfiguration(container, lexicon.ExcitationSource, ExcitationSource, export);
            lexicon.ExchangeConfiguration(container, lexicon.ExcitationValue, ExcitationValue, export);
            lexicon.ExchangeConfiguration(container, lexicon.ThermistorA, A, export);
            lexicon.ExchangeConfiguration(container, lexicon.ThermistorB, B, export);
            lexicon.ExchangeConfiguration(container, lexicon.ThermistorC, C, export);
            lexicon.ExchangeConfiguration(container, lexicon.ThermistorR1, R1, export);
        }

        /// <summary>
        /// On a load or a query, the previous type follows the type read, so the next UpdateSensor
        /// does not take it for a type change, and the value is read in that type's units and bounds.
        /// </summary>
        private void FollowReadExcitationType()
        {
            PreviousThermistorExcitationType = ThermistorExcitationType.CurrentValue;
            var isCurrent = ThermistorExcitationType.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Current;
            // Example: a read type of Voltage gives a range of 0 to positive infinity in volts,
            // and Current gives 0 to 1 in amps.
            ExcitationValue.UpdateRange(0, isCurrent ? MaximumCurrentExcitation : MaximumVoltageExcitation,
                UnitsFactory.CreateMetricUnits(isCurrent ? InstrumentFramework.Units.Amps : InstrumentFramework.Units.Volts));
        }

        protected override void ResetSensor(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities, string source)
        {
            // The cast requires thermistor capabilities, such as the composite that SensorFactory
            // builds, and throws InvalidCastException for any other kind.
            var thermistorSensorCapabilities = (ISensorCapabilities) sensorCapabilities;
            var range = thermistorSensorCapabilities.GetDefaultRange(source);
            Minimum.CurrentValue = range.Minimum;
            Maximum.CurrentValue = range.Maximum;
            // The constants and R1 return to the fixed defaults on SensorCapabilities, while range
            // and excitation value come from the capabilities for this source.
            var defaultSensorParameters = SensorCapabilities.DefaultSensorParameters;
            A.CurrentValue = defaultSensorParameters.A;
            B.CurrentValue = defaultSensorParameters.B;
            C.CurrentValue = defaultSensorParameters.C;
            R1.CurrentValue = defaultSensorParameters.R1;
            // The excitation type itself is not reset, so the default excitation value fetched is
            // the one for whichever type is currently selected.
            ExcitationValue.CurrentValue = thermistorSensorCapabilities.GetDefaultExcitationValue(source, ThermistorExcitationType.CurrentValue);
        }

        protected override void UpdateSensor(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities,
            IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels)
        {
            var thermistorSensorCapabilities = (ISensorCapabilities) sensorCapabilities;
            var excitationType = ThermistorExcitationType.CurrentValue;
            // The previous type is overwritten at once, so only the first update after a change
            // resets ExcitationValue. Example: previous Current, now Voltage gives true, and the
            // stored previous type becomes Voltage; a second call with Voltage then gives false
            // and keeps the user's value.
            bool isExcitationTypeChange = excitationType != PreviousThermistorExcitationType;
            PreviousThermistorExcitationType = excitationType;
            var thermistorResistanceConnections = thermistorSensorCapabilities.GetSupportedResistanceConnectionTypes(channelParameters.Source);
            var thermistorExcitationSources = thermistorSensorCapabilities.GetSupportedExcitationSources(channelParameters.Source, excitationType);
            // Keeps the selected connection if the source still supports it, otherwise falls back
            // to the first supported one. First throws InvalidOperationException if the source
            // supports no connection type.
            var currentResistanceConnection = thermistorResistanceConnections.Contains(ResistanceConnection.CurrentValue)
                ? ResistanceConnection.CurrentValue
                : thermistorResistanceConnections.First();
            // Excitation sources are filtered by the current excitation type as well as the
            // source. A source valid for one type can thus be swapped for the first supported one
            // when the type changes.
            var currentExcitationSource = thermistorExcitationSources.Contains(ExcitationSource.CurrentValue)
                ? ExcitationSource.CurrentValue
                : thermistorExcitationSources.First();

            // Both excitation types are always offered, each named by the localized string whose
            // resource key is the enum member name. Only the connection and excitation source
            // lists are narrowed by capability.
            var thermistorExcitationTypeValuePairs = new Dictionary<ThermistorExcitationType, string>();
            thermistorExcitationTypeValuePairs.Add(NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Current, Strings.ResourceManager.GetString(NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Current.ToString(), Strings.Culture));
            thermistorExcitationTypeValuePairs.Add(NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Voltage, Strings.ResourceManager.GetString(NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Voltage.ToString(), Strings.Culture));

            var thermistorResistanceConnectionValuePairs = new Dictionary<ResistanceConnectionType, string>();
            // Dictionary.Add throws ArgumentException on a repeated key, so the capability
            // sequences must not repeat a value; the composite's Union keeps them free of repeats.
            foreach (ResistanceConnectionType resistanceConnectionType in thermistorResistanceConnections)
            {
                var resistanceConnectionTypeLocalizedName = Strings.ResourceManager.GetString(resistanceConnectionType.ToString(), Strings.Culture);
                thermistorResistanceConnectionValuePairs.Add(resistanceConnectionType, resistanceConnectionTypeLocalizedName);
            }

            var excitationSourceValuePairs = new Dictionary<ExcitationSource, string>();
            foreach (ExcitationSource excitationSource in thermistorExcitationSources)
            {
                var excitationSourceLocalizedName = Strings.ResourceManager.GetString(excitationSource.ToString(), Strings.Culture);
                excitationSourceValuePairs.Add(excitationSource, excitationSourceLocalizedName);
            }

            // Each list is replaced together with its selected value, and each value passed was
            // taken from its own list, so the selection is a member of the new choices.
            ThermistorExcitationType.UpdateSupportedEnumValuePairsAndValue(thermistorExcitationTypeValuePairs, excitationType);
            ResistanceConnection.UpdateSupportedEnumValuePairsAndValue(thermistorResistanceConnectionValuePairs,currentResistanceConnection);
            ExcitationSource.UpdateSupportedEnumValuePairsAndValue(excitationSourceValuePairs,
                currentExcitationSource);

            // Only on a type change are value, bounds and units replaced together. For example,
            // switching to Current sets 0 to 1 amps with the source's current default, while
            // switching to Voltage sets 0 to positive infinity volts.
            if (isExcitationTypeChange)
            {
                var defaultExcitationValue = thermistorSensorCapabilities.GetDefaultExcitationValue(channelParameters.Source, excitationType);
                if (excitationType == NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Current)
                {

                    ExcitationValue.UpdateRangeAndValue(defaultExcitationValue, 0,
                       MaximumCurrentExcitation, UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Amps));
                }
                else
                {
                    ExcitationValue.UpdateRangeAndValue(defaultExcitationValue, 0,
                       MaximumVoltageExcitation, UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Volts));
                }
            }
        }

        protected override IRange GetMaximumRange(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
        {
            // The cast requires thermistor capabilities. The current SensorParameters snapshot is
            // passed along, so the capabilities see the present excitation, connection and
            // constants.
            return ((ISensorCapabilities) sensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits,
                IDoubleAttribute doubleAttribute)
        {
            // Minimum and maximum are temperatures here, so unit changes go through the
            // temperature converter rather than a plain scale factor.
            doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverterUtility.ConvertTemperatureUnits);
        }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // Looks up the capabilities active for the channel's source, so the adjusted range is
            // the same as the maximum range for the present settings.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }

        /// <summary>
        /// All three wire counts are offered at first, with four-wire as the initial value;
        /// UpdateSensor later narrows the list to what the channel source supports.
        /// </summary>
        static IEnumAttribute<ResistanceConnectionType> CreateResistanceConnectionAttribute(
            IDeviceCapabilities deviceCapabilities)
        {
            // ReSharper disable once RedundantTypeArgumentsOfMethod
            return AttributeFactory.CreateEnumAttribute<ResistanceConnectionType>(AttributeAccessBehavior.MonitorModeReadOnly,
            UpdateBehavior.SynchronizeViewModel,
                    new HelpSource("AnalogInput.Thermistor.SensorConfiguration.ResistanceConnection"),
                    new Dictionary<ResistanceConnectionType, string>
                    {
                        {ResistanceConnectionType.TwoWire, Strings.TwoWire},
                        {ResistanceConnectionType.ThreeWire, Strings.ThreeWire},
                        {ResistanceConnectionType.FourWire, Strings.FourWire},
                    },
                    ResistanceConnectionType.FourWire);

        }
        /// <summary>
        /// External, Internal and None are offered at first, with External as the initial source.
        /// UpdateSensor replaces the source with the first supported one if the channel source
        /// lacks it.
        /// </summary>
        static IEnumAttribute<ExcitationSource> CreateExcitationSourceAttribute(
            IDeviceCapabilities deviceCapabilities)
        {
            // ReSharper disable once RedundantTypeArgumentsOfMethod
            return AttributeFactory.CreateEnumAttribute<ExcitationSource>(AttributeAccessBehavior.MonitorModeReadOnly,
            UpdateBehavior.SynchronizeViewModel,
                    new HelpSource("AnalogInput.Thermistor.SensorConfiguration.ExcitationSource"),
                    new Dictionary<ExcitationSource, string>
                        {
                            {NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External, Strings.External},
                            {NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.Internal, Strings.Internal},
                            {NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.None, Strings.None},
                        },
                    NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External);
        }
        /// <summary>
        /// Unlike the other two enum attributes, this one uses UpdateBehavior.Synchronize instead
        /// of SynchronizeViewModel. Current is the initial type, matching the amps units the
        /// constructor gives ExcitationValue.
        /// </summary>
        static IEnumAttribute<ThermistorExcitationType> CreateThermistorExcitationTypeAttribute(
            IDeviceCapabilities deviceCapabilities)
        {
            // ReSharper disable once RedundantTypeArgumentsOfMethod
            return AttributeFactory.CreateEnumAttribute<ThermistorExcitationType>(AttributeAccessBehavior.MonitorModeReadOnly,
            UpdateBehavior.Synchronize,
                    new HelpSource("AnalogInput.Thermistor.SensorConfiguration.ThermistorExcitationType"),
                    new Dictionary<ThermistorExcitationType, string>
                        {
                            {NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Current, Strings.Current},
                            {NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Voltage, Strings.Voltage},
                        },
                    NationalInstruments.InstrumentFramework.AnalogInput.ThermistorExcitationType.Current);
        }
    }
}
