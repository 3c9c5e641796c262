/*
 * Builds and maintains the configuration for a thermocouple channel: the thermocouple type, the
 * cold-junction compensation (CJC) source, the CJC sensor channel and the CJC constant
 * temperature. It sits on the shared analog-input sensor configuration and fills in its overrides,
 * which read, reset, synchronize, export and refresh these four attributes together with the base
 * minimum, maximum and units. During each update, UpdateCjcSource runs first to refresh which CJC
 * sources can be picked. After that, the CJC sensor choices are rebuilt from the active channels
 * listed before this one. The CJC source value also decides which extra field the view shows, so
 * it is the attribute reported as changing the layout.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermocouple.Internal
{
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json.Linq;
    using NationalInstruments.Restricted;
    using Resources;

    internal sealed class SensorConfiguration : AnalogInput.Internal.SensorConfiguration
    {
        /// <summary>
        /// The lower bound of the CJC constant temperature in Celsius, used when that attribute is
        /// created in Celsius units.
        /// </summary>
        private static readonly double AbsoluteZeroInCelsius = -273.15;

        /// <summary>
        /// Units applied at construction and restored by ResetSensor; the CJC constant temperature
        /// range and default are given in these units.
        /// </summary>
        private const Units DefaultUnits = InstrumentFramework.Units.DegreesCelsius;

        /// <summary>
        /// Maps each CJC source to its display string. Both the initial attribute and every rebuild
        /// in UpdateCjcSource use it, so a source missing here makes that indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<CjcSource, string> CjcSourceTypesDictionary =
            new Dictionary<CjcSource, string>
            {
                {AnalogInput.CjcSource.BuiltIn, Strings.CjcBuiltIn},
                {AnalogInput.CjcSource.Constant, Strings.CjcConstantTemperature},
                {AnalogInput.CjcSource.Sensor, Strings.CjcSensorSource}
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorConfiguration"/> class.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities.</param>
        /// <param name="uiInformation">The userInterface information.</param>
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
            : base(deviceCapabilities, uiInformation)
        {
            // Each sensor attribute is created here, so every one of them is non-null for all the
            // overrides below.
            ThermocoupleType = CreateThermocoupleTypeAttribute(deviceCapabilities);
            CjcSource = CreateCjcSourceAttribute(deviceCapabilities);
            CjcSensorSource = CreateCjcSensorSourceAttribute(deviceCapabilities);
            // Allowed CJC constant temperatures run from absolute zero (-273.15 °C) up to positive
            // infinity, starting at the capabilities' default value.
            CjcConstantTemperature = AttributeFactory.CreateDoubleCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.None,
                new HelpSource("AnalogInput.Thermocouple.CjcConstantTemperature"),
                UnitsFactory.CreateMetricUnits(DefaultUnits),
                AbsoluteZeroInCelsius,
                double.PositiveInfinity,
                SensorCapabilities.DefaultCjcConstantTemperature);
        }

        /// <summary>
        /// Copy constructor used by Duplicate. It calls Duplicate on each attribute instead of
        /// sharing the references, so changes to the copy's attributes do not reach this instance's
        /// attribute objects.
        /// </summary>
        private SensorConfiguration(SensorConfiguration clone)
            : base(clone)
        {
            ThermocoupleType = clone.ThermocoupleType.Duplicate();
            CjcSource = clone.CjcSource.Duplicate();
            CjcSensorSource = clone.CjcSensorSource.Duplicate();
            CjcConstantTemperature = clone.CjcConstantTemperature.Duplicate();
        }

        /// <summary>
        /// Gets the ThermocoupleType attribute.
        /// </summary>
        public IEnumAttribute<ThermocoupleType> ThermocoupleType
        {
            get;
        }

        /// <summary>
        /// Gets the CJC Source attribute.
        /// </summary>
        public IEnumAttribute<CjcSource> CjcSource
        {
            get;
        }

        /// <summary>
        /// Gets the CJC SensorSource attribute.
        /// </summary>
        public IEnumAttribute<string> CjcSensorSource
        {
            get;
        }

        /// <summary>
        /// Gets the CJC Constant Temperature attribute.
        /// </summary>
        public IDoubleAttribute CjcConstantTemperature
        {
            get;
        }

        /// <summary>
        /// Gets the Sensor Parameters.
        /// </summary>
        protected override ISensorParameters SensorParameters
        {
            // Takes a fresh snapshot of the current attribute values on every read. Callers such
            // as GetMaximumRange therefore see the values as they are at the moment of the call.
            get
            {
                return new SensorParameters(
                    Minimum.CurrentValue,
                    Maximum.CurrentValue,
                    Units.CurrentValue,
                    ThermocoupleType.CurrentValue,
                    CjcSource.CurrentValue,
                    CjcConstantTemperature.CurrentValue,
                    CjcSensorSource.CurrentValue);
            }
        }

        /// <summary>
        ///  Gets the IAttributes that are causing the layout to change.
        /// </summary>
        /// <returns>The enumeration of sensor attributes that is causing the layout to change.</returns>
        public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            // Only the CJC source is listed, because its value alone decides whether the
            // constant-temperature field, the sensor-source field or neither is shown.
            return new List<IAttribute>
            {
                CjcSource
            };
        }

        public override IChannelParameters CreateChannelParameters(
            string name,
            bool enabled,
            string source,
            TerminalConfiguration terminalConfiguration,
            Coupling coupling)
        {
            // Thermocouple channels use the generic channel parameters unchanged, built from the
            // given values.
            return new ChannelParameters(name, enabled, source, terminalConfiguration, coupling);
        }

        /// <summary>
        /// Duplicates the ThermocoupleConfiguration.
        /// </summary>
        /// <returns>Thermocouple configuration.</returns>
        public override AnalogInput.Internal.SensorConfiguration Duplicate()
        {
            // Goes through the private copy constructor, so the result holds duplicated
            // attributes.
            return new SensorConfiguration(this);
        }

        /// <summary>
        /// Collects the thermocouple attributes.
        /// </summary>
        /// <returns>List of attributes.</returns>
        protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
        {
            // These four attributes are synchronized alongside the base attributes.
            // CjcSensorSource and CjcConstantTemperature are included even when the current CJC
            // source does not use them.
            return new List<IAttribute>
            {
                ThermocoupleType,
                CjcSource,
                CjcSensorSource,
                CjcConstantTemperature
            };
        }

        /// <summary>
        /// Type and CJC source are always shown. A third field appears only for Constant (the
        /// temperature text box) or Sensor (the channel picker); BuiltIn shows just the two.
        /// </summary>
        protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            var attributes = new List<IViewModelAttribute>
            {
                ((IEnumViewModelAttributeFactory)ThermocoupleType).CreateEnumViewModelAttribute(instrument, parent, Strings.ThermocoupleType),
                ((IEnumViewModelAttributeFactory)CjcSource).CreateEnumViewModelAttribute(instrument, parent, Strings.CjcSourceType)
            };
            if (CjcSource.CurrentValue == AnalogInput.CjcSource.Constant)
            {
                attributes.Add(((IDoubleViewModelAttributeFactory)CjcConstantTemperature).CreateDoubleViewModelAttribute(
                    instrument,
                    parent,
                    Strings.CjcConstantTemperature,
                    Controls.NumericTextBoxInteractionModes.TextInput));
            }
            else if (CjcSource.CurrentValue == AnalogInput.CjcSource.Sensor)
            {
                attributes.Add(((IEnumViewModelAttributeFactory)CjcSensorSource).CreateEnumViewModelAttribute(
                    instrument,
                    parent,
                    Strings.CjcSensorSource));
            }

            return attributes;
        }

        protected override void ConfigureSensor(
            IDriverOperations driverOperations,
            IChannelParameters channelParameters,
            ISensorParameters sensorParameters,
            IUpdateInformation updateInformation)
        {
            // Hands the channel and thermocouple parameters straight to the driver, with no
            // thermocouple-specific processing here.
            driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
        }

        protected override void QuerySensor(
            string sensorName,
            IDriverOperations driverOperations,
            out IChannelParameters baseChannelParameters,
            out ISensorParameters baseSensorParameters)
        {
            driverOperations.QuerySensor(sensorName, SensorType, out baseChannelParameters, out baseSensorParameters);
            // The driver is asked for this SensorType, and the cast to the thermocouple parameters
            // type relies on the driver returning that type for it.
            var sensorParameters = (SensorParameters)baseSensorParameters;

            ThermocoupleType.CurrentValue = sensorParameters.ThermocoupleType;
            CjcSource.CurrentValue = sensorParameters.CjcSource;

            // The constant temperature is taken from the queried value only when the source is
            // Constant. Its existing minimum and maximum are kept, and its units are switched to
            // the queried sensor units.
            if (sensorParameters.CjcSource.Equals(AnalogInput.CjcSource.Constant))
            {
                CjcConstantTemperature.UpdateRangeAndValue(
                    sensorParameters.CjcConstantTemperature,
                    CjcConstantTemperature.Minimum,
                    CjcConstantTemperature.Maximum,
                    UnitsFactory.CreateMetricUnits(sensorParameters.Units));
            }

            // The sensor channel is copied only for the Sensor source. Otherwise the previous
            // choice stays in the attribute.
            if (sensorParameters.CjcSource.Equals(AnalogInput.CjcSource.Sensor))
            {
                CjcSensorSource.CurrentValue = sensorParameters.CjcSensorSource;
            }
        }

        protected override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // All four attributes pass through the lexicon in one direction. When export is true,
            // values are written to the container; when it is false, they are read from it.
            var thermocoupleConfigLexicon = lexicon;
            lexicon.ExchangeConfiguration(container, thermocoupleConfigLexicon.ThermocoupleType, ThermocoupleType, export);
            lexicon.ExchangeConfiguration(container, thermocoupleConfigLexicon.CjcSourceType, CjcSource, export);
            lexicon.ExchangeConfiguration(container, thermocoupleConfigLexicon.CjcConstantTemperature, CjcConstantTemperature, export);
            lexicon.ExchangeConfiguration(container, thermocoupleConfigLexicon.CjcSensorSource, CjcSensorSource, export);

            // On import, the constant temperature is reapplied in the imported units, so its value
            // and units agree with the Units attribute just read.
            if (!export)
            {
                CjcConstantTemperature.UpdateRangeAndValue(
                    CjcConstantTemperature.CurrentValue,
                    CjcConstantTemperature.Minimum,
                    CjcConstantTemperature.Maximum,
                    UnitsFactory.CreateMetricUnits(Units.CurrentValue));
            }
        }

        protected override void ResetSensor(AnalogInput.ISensorCapabilities sensorCapabilities, string source)
        {
            // Restores the defaults for this source: Celsius units, the capabilities' default
            // range for minimum and maximum, and the default thermocouple type and CJC constant
            // temperature.
            var defaultRange = ((ISensorCapabilities)sensorCapabilities).GetDefaultRange(source);
            Units.CurrentValue = DefaultUnits;
            // PreviousUnits is set equal to Units so that the next update sees no unit change and
            // does not convert the freshly reset values.
            PreviousUnits.CurrentValue = Units.CurrentValue;
            Minimum.UpdateRangeAndValue(
                defaultRange.Minimum,
                Minimum.Minimum,
                Minimum.Maximum,
                UnitsFactory.CreateMetricUnits(DefaultUnits));
            Maximum.UpdateRangeAndValue(
                defaultRange.Maximum,
                Maximum.Minimum,
                Maximum.Maximum,
                UnitsFactory.CreateMetricUnits(DefaultUnits));
            var sensorParameters = SensorCapabilities.DefaultSensorParameters;
            ThermocoupleType.CurrentValue = sensorParameters.ThermocoupleType;
            CjcConstantTemperature.UpdateRangeAndValue(
                SensorCapabilities.DefaultCjcConstantTemperature,
                CjcConstantTemperature.Minimum,
                CjcConstantTemperature.Maximum,
                UnitsFactory.CreateMetricUnits(DefaultUnits));
        }

        /// <summary>
        /// The order matters. CJC source entries are refreshed first, then the constant temperature
        /// is converted if the units changed, and the sensor channel list is rebuilt only while
        /// Sensor is the chosen source.
        /// </summary>
        protected override void UpdateSensor(
            AnalogInput.ISensorCapabilities sensorCapabilities,
            IChannelParameters channelParameters,
            IEnumerable<IChannel> activeChannels)
        {
            UpdateCjcSource(sensorCapabilities, channelParameters, activeChannels);

            if (UnitsChanged)
            {
                UpdateUnitsForDoubleAttribute(
                    PreviousUnits.CurrentValue,
                    Units.CurrentValue,
                    CjcConstantTemperature);
            }

            if (CjcSource.CurrentValue == AnalogInput.CjcSource.Sensor)
            {
                UpdateCjcSensorSource(channelParameters, activeChannels);
            }
        }

        protected override IRange GetMaximumRange(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
        {
            // Passes the device capabilities and a new parameter snapshot to the thermocouple
            // capabilities, so the range reflects the current type and CJC settings.
            return ((ISensorCapabilities)sensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        {
            // Unlike a linear scale factor, temperature conversion uses the temperature converter,
            // because units such as Celsius and Fahrenheit differ by an offset as well as a scale.
            doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverterUtility.ConvertTemperatureUnits);
        }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // Looks up the capabilities that apply to the channel's source, then works out the
            // maximum range from them.
            return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
        }

        /// <summary>
        /// Offers the eight thermocouple types with J as the default. The fixed entry set is not
        /// rebuilt during updates.
        /// </summary>
        private static IEnumAttribute<ThermocoupleType> CreateThermocoupleTypeAttribute(IDeviceCapabilities deviceCapabilities)
        {
            var supportedEntries = new Dictionary<ThermocoupleType, string>
            {
                {Thermocouple.ThermocoupleType.J, Strings.ThermocoupleTypeJ},
                {Thermocouple.ThermocoupleType.K, Strings.ThermocoupleTypeK},
                {Thermocouple.ThermocoupleType.N, Strings.ThermocoupleTypeN},
                {Thermocouple.ThermocoupleType.R, Strings.ThermocoupleTypeR},
                {Thermocouple.ThermocoupleType.S, Strings.ThermocoupleTypeS},
                {Thermocouple.ThermocoupleType.T, Strings.ThermocoupleTypeT},
                {Thermocouple.ThermocoupleType.B, Strings.ThermocoupleTypeB},
                {Thermocouple.ThermocoupleType.E, Strings.ThermocoupleTypeE},
            };

            return AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.None,
                new HelpSource("AnalogInput.Thermocouple.ThermocoupleType"),
                supportedEntries,
                Thermocouple.ThermocoupleType.J);
        }

        private static IEnumAttribute<CjcSource> CreateCjcSourceAttribute(
            IDeviceCapabilities deviceCapabilities)
        {
            // Starts with all three CJC sources and BuiltIn as the default. UpdateCjcSource later
            // replaces these entries with the sources this channel's source supports.
            return AttributeFactory.CreateEnumCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.StartStop,
                new HelpSource("AnalogInput.Thermocouple.CjcSource"),
                CjcSourceTypesDictionary,
                AnalogInput.CjcSource.BuiltIn);
        }

        private static IEnumAttribute<string> CreateCjcSensorSourceAttribute(
            IDeviceCapabilities deviceCapabilities)
        {
            var supportedEntries = new Dictionary<string, IEnumValueInformation>();

            // Define an enum value information for the default value that will get replaced in the sensor update.
            supportedEntries.Add(string.Empty, new EnumValueInformation { ValueAsString = string.Empty, Enabled = false });
            return AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.StartStop,
                new HelpSource("AnalogInput.Thermocouple.CjcSensorSource"),
                supportedEntries,
                string.Empty);
        }

        /// <summary>
        /// Rebuilds the CJC source entries from the capabilities for this source. Sensor stays in
        /// the list but is disabled when no earlier active channel can serve as a CJC sensor. For
        /// example, on the first channel the Sensor entry is shown but disabled.
        /// </summary>
        private void UpdateCjcSource(
            AnalogInput.ISensorCapabilities sensorCapabilities,
            IChannelParameters channelParameters,
            IEnumerable<IChannel> activeChannels)
        {
            var thermocoupleCapabilities = (ISensorCapabilities)sensorCapabilities;
            var availableSensors = GetSupportedAvailableSensors(channelParameters, activeChannels);
            var supportedCjcSources = thermocoupleCapabilities.GetSupportedCjcSources(channelParameters.Source);
            var supportedEntries = new Dictionary<CjcSource, IEnumValueInformation>();
            foreach (var cjcSource in supportedCjcSources)
            {
                var isEnabled = true;
                if (cjcSource.Equals(AnalogInput.CjcSource.Sensor))
                {
                    isEnabled = availableSensors.Any();
                }

                var valueAsString = CjcSourceTypesDictionary[cjcSource];
                supportedEntries.Add(
                    cjcSource,
                    new EnumValueInformation
                    {
                        ValueAsString = valueAsString,
                        Enabled = isEnabled
                    });
            }

            CjcSource.UpdateSupportedEnumValueInformationPairs(supportedEntries);
        }

        /// <summary>
        /// Chooses the CJC sensor channel. An empty value takes the first available alias. A value
        /// no longer offered follows a channel renamed from it, if that channel's new alias is
        /// offered. Otherwise, the old value is kept as a disabled entry.
        /// </summary>
        private void UpdateCjcSensorSource(
            IChannelParameters channelParameters,
            IEnumerable<IChannel> activeChannels)
        {
            var supportedEntries = GetSupportedAvailableSensors(channelParameters, activeChannels);
            var selectedSensor = CjcSensorSource.CurrentValue;
            if (string.IsNullOrEmpty(selectedSensor) && !supportedEntries.IsEmpty())
            {
                // For example, with an empty value and available aliases AI0 and AI1, AI0 is
                // selected.
                selectedSensor = supportedEntries.Keys.First();
            }
            else if (!supportedEntries.Keys.Contains(selectedSensor))
            {
                // The previous alias gets set during channel synchronization.
                var previousChannelHavingCjcSensorSourceAlias = activeChannels.Select(c => c as Channel).WhereNotNull().FirstOrDefault(c => c.PreviousAlias.CurrentValue.Equals(selectedSensor));

                // Check if supported sensors contain alias of a channel which has previously same alias.
                if (previousChannelHavingCjcSensorSourceAlias != null && supportedEntries.Keys.Contains(previousChannelHavingCjcSensorSourceAlias.Alias.CurrentValue))
                {
                    // For example, if "Temp1" was selected and the channel that was "Temp1" is now
                    // called "Temp2", and "Temp2" is available, the selection becomes "Temp2".
                    selectedSensor = previousChannelHavingCjcSensorSourceAlias.Alias.CurrentValue;
                }
                else
                {
                    var previousSensor = CjcSensorSource.CurrentValue;
                    // Relies on the current value having an entry in the attribute's present
                    // pairs, so its display string can be reused for the disabled entry.
                    var previousEnumInformation = CjcSensorSource.SupportedEnumValueInformationPairs[previousSensor];
                    var valueAsString = previousEnumInformation.ValueAsString;
                    supportedEntries.Add(
                        previousSensor,
                        new EnumValueInformation
                        {
                            ValueAsString = valueAsString,
                            Enabled = false
                        });
                }
            }

            // The entry list and the value are replaced together, so the selected value always has
            // an entry in the new list.
            CjcSensorSource.UpdateSupportedEnumValueInformationPairsAndValue(supportedEntries, selectedSensor);
        }

        /// <summary>
        /// Collects, as alias-to-entry pairs, every active channel before this one whose sensor
        /// type is RTD, thermistor or thermocouple. Two qualifying channels with the same alias
        /// make Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, IEnumValueInformation> GetSupportedAvailableSensors(
            IChannelParameters channelParameters,
            IEnumerable<IChannel> activeChannels)
        {
            var supportedEntries = new Dictionary<string, IEnumValueInformation>();

            // Only channels with Rtd, Thermistor and Thermocouple can act as CJCsensor.
            var supportedSensorTypes = new List<SensorType>
            {
                SensorType.Rtd,
                SensorType.Thermistor,
                SensorType.Thermocouple
            };
            foreach (var activeChannel in activeChannels)
            {
                // The scan stops at this channel's own entry, so only channels earlier in the list
                // are offered. This channel and every later one are excluded.
                if (activeChannel.Alias.CurrentValue == channelParameters.Name)
                {
                    break;
                }

                if (activeChannel is Channel sensorChannel && supportedSensorTypes.Contains(sensorChannel.SensorType.CurrentValue))
                {
                    supportedEntries.Add(
                    activeChannel.Alias.CurrentValue,
                    new EnumValueInformation
                    {
                        ValueAsString = activeChannel.Alias.CurrentValue,
                        Enabled = true
                    });
                }
            }

            return supportedEntries;
        }
    }
}
