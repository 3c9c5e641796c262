/*
 * Maps each analog input configuration setting to the fixed property-name text it has in
 * configuration JSON, and works out the measurement function of a configuration section. Private
 * string constants hold the names, and public read-only properties hand them out, each returning
 * one constant. InstrumentCategory overrides a base lexicon member, and the rest are new
 * properties. GetFunction reads a section's sensor type entry through the SensorType property, so
 * the same text serves both lookups, and it defers to the base lexicon when that entry is missing.
 */
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput
{
    /// <summary>
    /// Instrument-specific property names used in configuration files.
    /// </summary>
    public sealed class ConfigurationLexicon : BaseConfigurationLexicon
    {
        /// <summary>
        /// Only this key is exposed by overriding a base member (InstrumentCategory). Every other
        /// constant below is exposed through a new, non-virtual property on this sealed class.
        /// </summary>
        private const string InstrumentCategoryKey = "Analog Input";
        /// <summary>
        /// Unlike most keys, this text has no spaces between words. The keys are used verbatim as
        /// JSON property names, so each keeps its own spelling and spacing exactly as written.
        /// </summary>
        private const string ScaleEnabledKey = "ScaleEnabled";
        private const string ActiveScaleTypeKey = "Active Scale Type";
        private const string ScaleConfigurationKey = "Scale Configuration";
        /// <summary>
        /// GetFunction also uses this text, through the SensorType property, as the JSON property
        /// name it looks up. Editing it changes both the key other code reads and how GetFunction
        /// resolves a section's function.
        /// </summary>
        private const string SensorTypeKey = "Sensor Type";
        private const string SensorConfigurationKey = "Sensor Configuration";
        private const string RangeKey = "Range";
        private const string UnitsKey = "Units";
        private const string AcquisitionTimeKey = "Acquisition Time";
        /// <summary>
        /// This is the name of the trigger settings group. The trigger keys that follow are
        /// separate names within that configuration and are exposed by one property each.
        /// </summary>
        private const string TriggerSettingsKey = "Trigger Settings";
        private const string TriggerModeKey = "Trigger Mode";
        private const string TriggerTypeKey = "Trigger Type";
        private const string TriggerActiveConfigurationKey = "Trigger Active Configuration";
        private const string TriggerSourceKey = "Trigger Source";
        private const string TriggerEdgeKey = "Trigger Edge";
        private const string TriggerLevelKey = "Trigger Level";
        private const string TriggerSlopeKey = "Trigger Slope";
        private const string TriggerConditionKey = "Trigger Condition";
        private const string TriggerTopKey = "Trigger Top";
        private const string TriggerBottomKey = "Trigger Bottom";
        /// <summary>
        /// The property that returns this constant is named PretriggerSamples, without the Trigger
        /// prefix the constant carries. The stored text is "Pretrigger Samples".
        /// </summary>
        private const string TriggerPretriggerSamplesKey = "Pretrigger Samples";
        private const string TriggerTimestampKey = "Trigger Timestamp";
        /// <summary>
        /// These three names label the start, reference and time trigger sub-sections. They are
        /// returned by the StartTriggerSettingsSubSection, ReferenceTriggerSettingsSubSection and
        /// TimeTriggerSettingsSubSection properties near the end of the class.
        /// </summary>
        private const string StartTriggerSettingsSubSectionKey = "Start Trigger Settings";
        private const string ReferenceTriggerSettingsSubSectionKey = "Reference Trigger Settings";
        private const string TimeTriggerSettingsSubSectionKey = "Time Trigger Settings";
        private const string SensorBandwidthKey = "Sensor Bandwidth";
        private const string CouplingKey = "Coupling";
        private const string ResistanceConnectionKey = "Resistance Connection";

        /// <summary>
        /// These are the generic sensitivity keys. IEPE sensors have their own differently worded
        /// sensitivity keys further down, so a value stored under one pair is not found under the
        /// other.
        /// </summary>
        private const string SensorSensitivityKey = "Sensor Sensitivity";
        private const string SensorSensitivityUnitsKey = "Sensor Sensitivity Units";

        /// <summary>
        /// These excitation keys are shared across sensor kinds. "Excitation Value", "External
        /// Excitation Value" and "Internal Excitation Value" are three distinct names, so each one
        /// addresses its own entry.
        /// </summary>
        private const string ExcitationSourceKey = "Excitation Source";
        private const string ExcitationTypeKey = "Excitation Type";
        private const string ExcitationValueKey = "Excitation Value";
        private const string ExternalExcitationValueKey = "External Excitation Value";
        private const string InternalExcitationValueKey = "Internal Excitation Value";
        /// <summary>
        /// This is distinct from the LVDT "Excitation Frequency" key below. The two texts differ,
        /// so they name separate entries.
        /// </summary>
        private const string InternalExcitationFrequencyKey = "Internal Excitation Frequency";

        private const string ShuntLocationKey = "Shunt Location";
        private const string ShuntValueKey = "Shunt Value";
        /// <summary>
        /// These names pair with the range limits that sensor parameters carry. The text is plain
        /// "Minimum" and "Maximum", with no sensor prefix.
        /// </summary>
        private const string MinimumKey = "Minimum";
        private const string MaximumKey = "Maximum";

        //Thermocouple Sensor specific lexicon
        private const string ThermocoupleTypeKey = "Thermocouple Type";
        private const string CjcSourceTypeKey = "CJC Source Type";
        private const string CjcConstantTemperatureKey = "CJC Constant Temperature";
        private const string CjcSensorSourceKey = "CJC Sensor Source";

        //IEPE Sensor specific Lexicon
        private const string IepeSensorSensitivityKey = "IEPE Sensor Sensitivity";
        private const string IepeSensorSensitivityUnitsKey = "IEPE Sensor Sensitivity Units";
        /// <summary>
        /// The IepeExcitationSource property returns this constant, whose name adds a Type suffix.
        /// Likewise, IepeExcitationCurrent returns the constant named with a Value suffix on the
        /// next line.
        /// </summary>
        private const string IepeExcitationSourceTypeKey = "IEPE Excitation Source";
        private const string IepeExcitationCurrentValueKey = "IEPE Excitation Current";

        //RTD specific Lexicon
        private const string RtdTypeKey = "RTD Type";
        /// <summary>
        /// The RTD coefficient keys are spelled "Rtd", while the type key reads "RTD Type". JSON
        /// property lookups by name are case-sensitive, so both spellings must stay exactly as
        /// written.
        /// </summary>
        private const string RtdR0Key = "Rtd R0";
        private const string RtdAKey = "Rtd A";
        private const string RtdBKey = "Rtd B";
        private const string RtdCKey = "Rtd C";

        //Thermistor Sensor specific Lexicon
        private const string ThermistorExcitationTypeKey = "Thermistor Excitation Type";
        private const string ThermistorAKey = "Thermistor A";
        private const string ThermistorBKey = "Thermistor B";
        private const string ThermistorCKey = "Thermistor C";
        private const string ThermistorR1Key = "Thermistor R1";
        /// <summary>
        /// This constant is listed in the thermistor group, but it is exposed through the general
        /// BridgeConfiguration property like any other key.
        /// </summary>
        private const string BridgeConfigurationKey = "Bridge Configuration";

        //Strain Sensor specific Lexicon
        private const string GageFactorKey = "Gage Factor";
        private const string GageResistanceKey = "Gage Resistance";
        private const string InitialVoltageKey = "Initial Voltage";
        private const string LeadResistanceKey = "Lead Resistance";
        private const string PoissonRatioKey = "Poisson Ratio";
        private const string TerminalConfigurationKey = "Terminal Configuration";
        /// <summary>
        /// The ExcitationForScaling property returns this text, which begins with "Use". The text,
        /// not the property name, is what appears in the configuration.
        /// </summary>
        private const string ExcitationForScalingKey = "Use Excitation For Scaling";

        //Bridge Sensor specific lexicon
        private const string NominalBridgeResistanceKey = "Nominal Bridge Resistance";
        private const string RatiometricSensitivityKey = "Ratiometric Sensitivity";
        /// <summary>
        /// The EnableNullOffsetForCalibration property returns this text, which has no "Enable"
        /// prefix. The bridge calibration keys in this group follow the no-space style seen in
        /// "ScaleEnabled".
        /// </summary>
        private const string EnableNullOffsetForCalibrationKey = "NullOffsetForCalibration";
        private const string InitialVoltageForCalibrationKey = "InitialVoltageForCalibration";
        /// <summary>
        /// This text reads "Measurement…", whereas the gain counterpart below reads "Measure…".
        /// Each property returns its own constant, so the two spellings cannot be swapped.
        /// </summary>
        private const string MeasureInitialVoltageForCalibrationKey = "MeasurementInitialVoltageForCalibration";
        private const string EnableShuntCalibrationKey = "EnableShuntCalibration";
        private const string GainAdjustmentForCalibrationKey = "GainAdjustmentForCalibration";
        private const string MeasureGainAdjustmentForCalibrationKey = "MeasureGainAdjustmentForCalibration";

        //LVDT Sensor specific lexicon
        private const string ExcitationFrequencyKey = "Excitation Frequency";
        private const string ExcitationWireModeKey = "Excitation Wire Mode";
        private const string SlopeKey = "Slope";
        private const string YInterceptKey = "Y-Intercept";


        #region BaseConfigurationLexicon Implementation

        /// <summary>
        /// Instrument category property.
        /// </summary>
        public override string InstrumentCategory
        {
            // This overrides the base lexicon's category. Any code that reads the category through
            // the base type gets "Analog Input" for this lexicon.
            get
            {
                return InstrumentCategoryKey;
            }
        }
        /// <exclude />
        public string ScaleEnabled
        {
            // Like the properties that follow, this getter returns its private constant unchanged,
            // so repeated calls always yield the same string and the class holds no other state.
            get
            {
                return ScaleEnabledKey;
            }
        }
        /// <exclude />
        public string ActiveScaleType
        {
            get
            {
                return ActiveScaleTypeKey;
            }
        }
        /// <exclude />
        public string ScaleConfiguration
        {
            get
            {
                return ScaleConfigurationKey;
            }
        }
        /// <exclude />
        public string SensorType
        {
            get
            {
                return SensorTypeKey;
            }
        }
        /// <exclude />
        public string SensorConfiguration
        {
            get
            {
                return SensorConfigurationKey;
            }
        } 
        /// <exclude />
        public string Range
        {
            get
            {
                return RangeKey;
            }
        }
        /// <exclude />
        public string Units
        {
            get
            {
                return UnitsKey;
            }
        }
        /// <exclude />
        public string AcquisitionTime
        {
            get
            {
                return AcquisitionTimeKey;
            }
        }
        /// <exclude />
        public string TriggerSettings
        {
            get
            {
                return TriggerSettingsKey;
            }
        }
        /// <exclude />
        public string TriggerType
        {
            get
            {
                return TriggerTypeKey;
            }
        }
        /// <exclude />
        public string TriggerActiveConfiguration
        {
            get
            {
                return TriggerActiveConfigurationKey;
            }
        }
        /// <exclude />
        public string TriggerSource
        {
            get
            {
                return TriggerSourceKey;
            }
        }
        /// <exclude />
        public string TriggerEdge
        {
            get
            {
                return TriggerEdgeKey;
            }
        }
        /// <exclude />
        public string TriggerLevel
        {
            get
            {
                return TriggerLevelKey;
            }
        }
        /// <exclude />
        public string TriggerSlope
        {
            get
            {
                return TriggerSlopeKey;
            }
        }
        /// <exclude />
        public string TriggerCondition
        {
            get
            {
                return TriggerConditionKey;
            }
        }
        /// <exclude />
        public string TriggerTop
        {
            get
            {
                return TriggerTopKey;
            }
        }
        /// <exclude />
        public string TriggerBottom
        {
            get
            {
                return TriggerBottomKey;
            }
        }
        /// <exclude />
        public string SensorBandwidth 
        {
            get
            {
                return SensorBandwidthKey;
            }
        }
        /// <exclude />
        public string Coupling
        {
            // This returns the key text only. It shares its name with the Coupling enum type used
            // by ChannelParameters, but here it is a string property.
            get
            {
                return CouplingKey;
            }
        }
        /// <exclude />
        public string ResistanceConnection
        {
            get
            {
                return ResistanceConnectionKey;
            }
        } 

        /// <exclude />
        public string ExcitationSource
        {
            get
            {
                return ExcitationSourceKey;
            }
        }

        /// <exclude />
        public string ExcitationType
        {
            get
            {
                return ExcitationTypeKey;
            }
        }  

        /// <exclude />
        public string ExcitationValue
        {
            get
            {
                return ExcitationValueKey;
            }
        }

        /// <exclude />
        public string ExternalExcitationValue
        {
            get
            {
                return ExternalExcitationValueKey;
            }
        }

        /// <exclude />
        public string InternalExcitationValue
        {
            get
            {
                return InternalExcitationValueKey;
            }
        }

        /// <exclude />
        public string InternalExcitationFrequency
        {
            get
            {
                return InternalExcitationFrequencyKey;
            }
        }

        /// <exclude />
        public string ShuntLocation
        {
            get
            {
                return ShuntLocationKey;
            }
        }
        /// <exclude />
        public string ShuntValue
        {
            get
            {
                return ShuntValueKey;
            }
        }
        /// <exclude />
        public string Minimum
        {
            get 
            { 
                return MinimumKey; 
            }
        }
        /// <exclude />
        public string Maximum
        {
            get 
            { 
                return MaximumKey; 
            }
        }

        /// <exclude />
        public string ThermocoupleType
        {
            get
            {
                return ThermocoupleTypeKey;
            }
        }

        /// <exclude />
        public string CjcSourceType
        {
            get
            {
                return CjcSourceTypeKey;
            }
        }

        /// <exclude />
        public string CjcConstantTemperature
        {
            get
            {
                return CjcConstantTemperatureKey;
            }
        }

        /// <exclude />
        public string CjcSensorSource
        {
            get
            {
                return CjcSensorSourceKey;
            }
        }  

        /// <exclude />
        public string SensorSensitivity
        {
            get
            {
                return SensorSensitivityKey;
            }
        }

        /// <exclude />
        public string SensorSensitivityUnits
        {
            get
            {
                return SensorSensitivityUnitsKey;
            }
        }

        /// <exclude />
        public string IepeSensorSensitivity
        {
            get
            {
                return IepeSensorSensitivityKey;
            }
        }

        /// <exclude />
        public string IepeSensorSensitivityUnits
        {
            get
            {
                return IepeSensorSensitivityUnitsKey;
            }
        }

        /// <exclude />
        public string IepeExcitationSource
        {
            get
            {
                return IepeExcitationSourceTypeKey;
            }
        }

        /// <exclude />
        public string IepeExcitationCurrent
        {
            get
            {
                return IepeExcitationCurrentValueKey;
            }
        }

        /// <exclude />
        public string RtdType
        {
            get
            {
                return RtdTypeKey;
            }
        }

        /// <exclude />
        public string RtdR0
        {
            get
            {
                return RtdR0Key;
            }
        }

        /// <exclude />
        public string RtdA
        {
            get
            {
                return RtdAKey;
            }
        }

        /// <exclude />
        public string RtdB
        {
            get
            {
                return RtdBKey;
            }
        }

        /// <exclude />
        public string RtdC
        {
            get
            {
                return RtdCKey;
            }
        }

        /// <exclude />
        public string ThermistorA
        {
            get
            {
                return ThermistorAKey;
            }
        }

        /// <exclude />
        public string ThermistorB
        {
            get
            {
                return ThermistorBKey;
            }
        }

        /// <exclude />
        public string ThermistorC
        {
            get
            {
                return ThermistorCKey;
            }
        }

        /// <exclude />
        public string ThermistorR1
        {
            get
            {
                return ThermistorR1Key;
            }
        }

        /// <exclude />
        public string ThermistorExcitationType
        {
            get
            {
                return ThermistorExcitationTypeKey;
            }
        }

        /// <exclude />
        public string BridgeConfiguration
        {
            get
            {
                return BridgeConfigurationKey;
            }
        }

        /// <exclude />
        public string GageFactor
        {
            get
            {
                return GageFactorKey;
            }
        }

        /// <exclude />
        public string GageResistance
        {
            get
            {
                return GageResistanceKey;
            }
        }

        /// <exclude />
        public string InitialVoltage
        {
            get
            {
                return InitialVoltageKey;
            }
        }

        /// <exclude />
        public string LeadResistance
        {
            get
            {
                return LeadResistanceKey;
            }
        }

        /// <exclude />
        public string PoissonRatio
        {
            get
            {
                return PoissonRatioKey;
            }
        }

        /// <exclude />
        public string TerminalConfiguration
        {
            // This is a key-name property named like ChannelParameters.TerminalConfiguration. It
            // returns the text "Terminal Configuration" rather than any configuration value.
            get
            {
                return TerminalConfigurationKey;
            }
        }
        /// <exclude />
        public string ExcitationForScaling
        {
            get
            {
                return ExcitationForScalingKey;
            }
        }
        /// <exclude />
        public string NominalBridgeResistance
        {
            get
            {
                return NominalBridgeResistanceKey;
            }
        }

         /// <exclude />
        public string RatiometricSensitivity
        {
            get
            {
                return RatiometricSensitivityKey;
            }
        }

        /// <exclude />
        public string EnableNullOffsetForCalibration
        {
            get
            {
                return EnableNullOffsetForCalibrationKey;
            }
        }

        /// <exclude />
        public string InitialVoltageForCalibration
        {
            get
            {
                return InitialVoltageForCalibrationKey;
            }
        }

        /// <exclude />
        public string MeasureInitialVoltageForCalibration
        {
            get
            {
                return MeasureInitialVoltageForCalibrationKey;
            }
        }

        /// <exclude />
        public string EnableShuntCalibration
        {
            get
            {
                return EnableShuntCalibrationKey;
            }
        }

        /// <exclude />
        public string GainAdjustmentForCalibration
        {
            get
            {
                return GainAdjustmentForCalibrationKey;
            }
        }

        /// <exclude />
        public string MeasureGainAdjustmentForCalibration
        {
            get
            {
                return MeasureGainAdjustmentForCalibrationKey;
            }
        }
        /// <exclude />
        public string ExcitationFrequency
        {
            get
            {
                return ExcitationFrequencyKey;
            }
        }

        /// <exclude />
        public string ExcitationWireMode
        {
            get
            {
                return ExcitationWireModeKey;
            }
        }

        /// <exclude />
        public string Slope
        {
            get
            {
                return SlopeKey;
            }
        }

        /// <exclude />
        public string YIntercept
        {
            get
            {
                return YInterceptKey;
            }
        }
        /// <exclude />
        public string PretriggerSamples
        {
            // This exposes TriggerPretriggerSamplesKey under a shorter property name, so callers
            // find this key through PretriggerSamples rather than a Trigger-prefixed member.
            get
            {
                return TriggerPretriggerSamplesKey;
            }
        }
        /// <exclude />
        public string StartTriggerSettingsSubSection
        {
            get
            {
                return StartTriggerSettingsSubSectionKey;
            }
        }
        /// <exclude />
        public string ReferenceTriggerSettingsSubSection
        {
            get
            {
                return ReferenceTriggerSettingsSubSectionKey;
            }
        }
        /// <exclude />
        public string TriggerMode
        {
            get
            {
                return TriggerModeKey;
            }
        }
        /// <exclude />
        public string TriggerTimestamp
        {
            get
            {
                return TriggerTimestampKey;
            }
        }
        /// <exclude />
        public string TimeTriggerSettingsSubSection
        {
            get
            {
                return TimeTriggerSettingsSubSectionKey;
            }
        }
        /// <exclude />
        public override string GetFunction(JContainer container)
        {
            // The lookup goes through the SensorType property, so it uses the same "Sensor Type"
            // text other code reads. On a JObject, the indexer matches the property name exactly
            // and returns null when no such property exists.
            var sensorTypeToken = container[SensorType];
            // Only a missing property gives C# null here. A property present with a JSON null
            // value yields a token, so it skips the fallback and is converted to a string below.
            if (sensorTypeToken == null)
            {
                // When the section has no sensor type entry, the base lexicon decides the
                // function. Configurations without sensor settings therefore still resolve through
                // the base lexicon's rule.
                return base.GetFunction(container);
            }
            // The token's text becomes the function name. For example, a section holding "Sensor
            // Type": "Thermocouple" returns Thermocouple without quotes, because a string token's
            // ToString gives its raw value.
            return sensorTypeToken.ToString();
        }
        #endregion
    }
}
