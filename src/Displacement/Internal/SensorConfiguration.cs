using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Displacement.Internal
{
    /// <summary>
    /// SensorConfiguration class for configuring a displacement sensor.
    /// </summary>
    internal abstract class SensorConfiguration : AnalogInput.Internal.SensorConfiguration
    {
        /// <summary>
        /// Gets the analog input ratiometric units for the specified units in the current configuration context.
        /// </summary>
        /// <param name="sensorUnits">Sensor value units.</param>
        /// <returns>Digitizer ratiometric units of the configured sensor.</returns>
        protected abstract Units RatiometricUnits(Units sensorUnits);

        /// <summary>
        /// Gets a function which kestrel can use to convert between displacement units when the current units are changed.
        /// </summary>
        protected abstract UnitConverterDelegate UnitConverter { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorConfiguration" /> class.
        /// </summary>
        /// <param name="deviceCapabilities">Capabilities of the device.</param>
        /// <param name="uiInformation">UI information about the sensor.</param>
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation) : base(deviceCapabilities, uiInformation)
        {
            // The excitation source is built through the shared static helper so derived sensors
            // can create the same attribute with their own help source.
            ExcitationSource = CreateExcitationSourceAttribute(deviceCapabilities, new HelpSource(this, "ExcitationSource"));
            // The voltage starts as a single NaN entry with empty text, a placeholder until
            // ResetSensor fills in the device's supported voltages. NaN never equals itself, so
            // lookups of that key by value comparison are unreliable.
            InternalExcitationVoltage = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.Default,
                new HelpSource(this, "InternalExcitationVoltage"),
                new Dictionary<double, string> { { double.NaN, string.Empty } },
                double.NaN);
            // The frequency is unbounded in both directions, and its initial value is positive
            // infinity until ResetSensor sets the device default.
            InternalExcitationFrequency = AttributeFactory.CreateDoubleCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.Default,
                new HelpSource(this, "InternalExcitationFrequency"),
                UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Kilohertz),
                double.NegativeInfinity,
                double.PositiveInfinity,
                double.PositiveInfinity);
            // All three wire modes are offered at first; ResetSensor narrows them to the modes the
            // source supports.
            ExcitationWireMode = AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.Default,
                new HelpSource(this, "ExcitationWireMode"),
                new Dictionary<ExcitationWireMode, string>{
                    { AnalogInput.ExcitationWireMode.FourWire, Strings.FourWire },
                    { AnalogInput.ExcitationWireMode.FiveWire, Strings.FiveWire },
                    { AnalogInput.ExcitationWireMode.SixWire, Strings.SixWire }
                },
                AnalogInput.ExcitationWireMode.FourWire);
            // The units start as the generic current value; ratiometric displacement units are
            // applied later by ResetSensor, UpdateSensor and import.
            RatiometricSensitivity = AttributeFactory.CreateDoubleCoercibleAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.Default,
                new HelpSource(this, "RatiometricSensitivity"),
                UnitsFactory.CreateRatiometricSensitivityUnits(Units.CurrentValue),
                double.NegativeInfinity,
                double.PositiveInfinity,
                SensorCapabilities.GetDefaultRatiometricSensitivity(uiInformation.Function));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorConfiguration" /> class.
        /// </summary>
        /// <param name="clone">Clone to initialize with.</param>
        protected SensorConfiguration(SensorConfiguration clone) : base(clone)
        {
            // Each attribute is duplicated so that edits to the copy do not reach the clone
            // source.
            ExcitationSource = clone.ExcitationSource.Duplicate();
            InternalExcitationVoltage = clone.InternalExcitationVoltage.Duplicate();
            InternalExcitationFrequency = clone.InternalExcitationFrequency.Duplicate();
            ExcitationWireMode = clone.ExcitationWireMode.Duplicate();
            RatiometricSensitivity = clone.RatiometricSensitivity.Duplicate();
        }

        /// <summary>
        /// Gets the excitation source.
        /// </summary>
        public IEnumAttribute<ExcitationSource> ExcitationSource { get; protected set; }

        /// <summary>
        /// Gets the internal excitation voltage.
        /// </summary>
        public IEnumAttribute<double> InternalExcitationVoltage { get; protected set; }

        /// <summary>
        /// Gets the internal excitation frequency.
        /// </summary>
        public IDoubleAttribute InternalExcitationFrequency { get; protected set; }

        /// <summary>
        /// Gets the excitation wire mode.
        /// </summary>
        public IEnumAttribute<ExcitationWireMode> ExcitationWireMode { get; protected set; }

        /// <summary>
        /// Gets the ratiometric sensitivity of the sensor.
        /// </summary>
        public IDoubleAttribute RatiometricSensitivity { get; }

        /// <summary>
        /// Gets an object containing properties needed to configure a sensor.
        /// </summary>
        protected override ISensorParameters SensorParameters
        {
            get
            {
                // A new parameter object is built on every read, taking a snapshot of the current
                // attribute values; the excitation source goes into the channel parameters
                // instead.
                return new SensorParameters(
                    SensorType,
                    Minimum.CurrentValue,
                    Maximum.CurrentValue,
                    Units.CurrentValue,
                    InternalExcitationVoltage.CurrentValue,
                    InternalExcitationFrequency.CurrentValue,
                    ExcitationWireMode.CurrentValue,
                    RatiometricSensitivity.CurrentValue);
            }
        }

        /// <summary>
        /// This method provides a list of attributes that provide channel signal information when configuring a channel.
        /// </summary>
        /// <returns>An immutable list of attributes that, when changed, will affect the channel connectivity.</returns>
        public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
        {
            // Only the excitation source changes channel connectivity; changes to voltage,
            // frequency or wire mode leave the layout unchanged.
            return new List<IAttribute> { ExcitationSource };
        }

        /// <summary>
        /// Creates the freezable channel parameters from the dynamic sensor configuration.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="enabled">if set to <c>true</c> then the channel is [enabled].</param>
        /// <param name="source">The source.</param>
        /// <param name="terminalConfiguration">The terminal configuration.</param>
        /// <param name="coupling">The coupling.</param>
        /// <returns>Channel parameters usable by other kestrel API functions.</returns>
        public override IChannelParameters CreateChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
        {
            // The excitation source is carried in the channel parameters, which QuerySensor later
            // reads back through a cast to this type.
            return new ChannelParametersWithExcitation(
                name,
                enabled,
                source,
                terminalConfiguration,
                coupling,
                this.ExcitationSource.CurrentValue);
        }

        /// <summary>
        /// Create the Excitation Source attribute
        /// </summary>
        /// <param name="deviceCapabilities">Capabilities of the device.</param>
        /// <param name="helpSource">IHelpSource object for this sensor configuration.</param>
        /// <returns>Excitation Source attribute</returns>
        protected static IEnumAttribute<ExcitationSource> CreateExcitationSourceAttribute(IDeviceCapabilities deviceCapabilities, IHelpSource helpSource)
        {
            // Internal is the starting value; ResetSensor replaces the choices and the value with
            // what the source supports.
            return AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.Default,
                helpSource,
                new Dictionary<ExcitationSource, string>
                {
                   { AnalogInput.ExcitationSource.Internal, Strings.Internal },
                   { AnalogInput.ExcitationSource.External, Strings.External },
                   { AnalogInput.ExcitationSource.None, Strings.None }
                },
                AnalogInput.ExcitationSource.Internal);
        }

        /// <summary>
        /// Collects the attributes that are required to capture and apply a sensor configuration.
        /// </summary>
        /// <returns>List of sensor attributes.</returns>
        protected sealed override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
        {
            // These are the attributes captured and applied as the sensor configuration. The order
            // matches ExchangeSensorConfiguration but is not checked against it.
            return new List<IAttribute> {
                ExcitationSource,
                InternalExcitationVoltage,
                InternalExcitationFrequency,
                ExcitationWireMode,
                RatiometricSensitivity
            };
        }

        /// <summary>
        /// Create list of view model attributes that are specific to this sensor implementation.
        /// </summary>
        /// <param name="instrument">The IInstrument object required to create IViewModelAttribute objects.</param>
        /// <param name="parent">Parent for these attributes.</param>
        /// <returns>
        /// List of view model attributes specific to this sensor implementation.
        /// </returns>
        protected sealed override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            // The list order sets the order of the controls in the view.
            return new List<IViewModelAttribute>
            {
                ExcitationSource.CreateEnumViewModelAttribute(instrument, parent, Strings.ExcitationSource, EnumControlType.DropDownList),
                InternalExcitationVoltage.CreateEnumViewModelAttribute(instrument, parent, Strings.ExcitationValue, EnumControlType.DropDownList),
                InternalExcitationFrequency.CreateDoubleViewModelAttribute(instrument, parent, Strings.ExcitationFrequency, NumericTextBoxInteractionModes.TextInput),
                ExcitationWireMode.CreateEnumViewModelAttribute(instrument, parent, Strings.ExcitationWireMode, EnumControlType.DropDownList),
                RatiometricSensitivity.CreateDoubleViewModelAttribute(instrument, parent, Strings.RatiometricSensitivity, NumericTextBoxInteractionModes.TextInput)
            };
        }

        /// <summary>
        /// Called after the base ExchangeConfiguration does basic exchanging, to handle sensor specific exchanging.
        /// </summary>
        /// <param name="lexicon">Lexicon object for accessing strings.</param>
        /// <param name="container">JSON container to be updated.</param>
        /// <param name="export">True when exporting to file.</param>
        protected sealed override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // Each attribute is read or written under its lexicon key, so renaming a key breaks
            // files saved earlier. The voltage is stored under the InternalExcitationValue key.
            lexicon.ExchangeConfiguration(container, lexicon.ExcitationSource, ExcitationSource, export);
            lexicon.ExchangeConfiguration(container, lexicon.InternalExcitationValue, InternalExcitationVoltage, export);
            lexicon.ExchangeConfiguration(container, lexicon.InternalExcitationFrequency, InternalExcitationFrequency, export);
            lexicon.ExchangeConfiguration(container, lexicon.ExcitationWireMode, ExcitationWireMode, export);
            lexicon.ExchangeConfiguration(container, lexicon.RatiometricSensitivity, RatiometricSensitivity, export);

            // Imports must always be performed in terms of the last selected units, so that the imported
            // sensitivity is interpreted in the ratiometric units matching the current measurement units.
            if (!export)
            {
                // After an import, the value and limits are kept and only the units are reset to
                // the ratiometric form of the current units. Inches, for example, gives
                // InchesPerVolt.
                RatiometricSensitivity.UpdateRangeAndValue(
                    RatiometricSensitivity.CurrentValue,
                    RatiometricSensitivity.Minimum,
                    RatiometricSensitivity.Maximum,
                    UnitsFactory.CreateRatiometricSensitivityUnits(RatiometricUnits(Units.CurrentValue)));
            }
        }

        /// <summary>
        /// Resets the sensor-specific attributes based on specified sensor capabilities and source.
        /// </summary>
        /// <param name="sensorCapabilities">Sensor capabilities from the device.</param>
        /// <param name="source">Physical channel associated with this sensor.</param>
        protected override void ResetSensor(AnalogInput.ISensorCapabilities sensorCapabilities, string source)
        {
            // The cast throws InvalidCastException if the capabilities are not displacement
            // capabilities.
            var sensorSpecificSensorCapabilites = (ISensorCapabilities)sensorCapabilities;
            var excitationSources = sensorSpecificSensorCapabilites.GetSupportedExcitationSources(source);
            var excitationWireModes = sensorSpecificSensorCapabilites.GetSupportedExcitationWireModes(source);
            var defaultExcitationSource = sensorSpecificSensorCapabilites.GetDefaultExcitationSource(source);
            var defaultFrequency = sensorSpecificSensorCapabilites.GetDefaultExcitationFrequency(source);
            var defaultExcitationWireMode = sensorSpecificSensorCapabilites.GetDefaultExcitationWireMode(source);

            var excitationSourceEnums = new Dictionary<ExcitationSource, string>();
            foreach (ExcitationSource excitationSourceEnum in excitationSources)
            {
                // Display text is looked up by the enum name in the resources. A missing resource
                // gives null text rather than an error.
                string excitationSourceString = Strings.ResourceManager.GetString(excitationSourceEnum.ToString(), Strings.Culture);
                excitationSourceEnums.Add(excitationSourceEnum, excitationSourceString);
            }

            // Voltages are refreshed only when internal excitation is supported; otherwise the
            // previous voltage choices stay as they were.
            if (excitationSources.Contains(AnalogInput.ExcitationSource.Internal))
            {
                var excitationVoltages = sensorSpecificSensorCapabilites.GetSupportedExcitationVoltages(source);
                var excitationVoltageLevels = new Dictionary<double, string>();
                foreach (double excitationVoltage in excitationVoltages)
                {
                    // show 2 decimal places in UI
                    var excitationVoltageString = excitationVoltage.ToString("F2") + " " + InstrumentFramework.Resources.Strings.Vrms;
                    // Add throws on a duplicate voltage from the device.
                    excitationVoltageLevels.Add(excitationVoltage, excitationVoltageString);
                }

                // The first supported voltage becomes the value; an empty voltage list makes First
                // throw InvalidOperationException.
                InternalExcitationVoltage.UpdateSupportedEnumValuePairsAndValue(excitationVoltageLevels, excitationVoltages.First());
            }

            var excitationWireModeTypes = new Dictionary<ExcitationWireMode, string>();
            foreach (ExcitationWireMode excitationWireModeType in excitationWireModes)
            {
                string excitationWireModeString = Strings.ResourceManager.GetString(excitationWireModeType.ToString(), Strings.Culture);
                excitationWireModeTypes.Add(excitationWireModeType, excitationWireModeString);
            }

            // The choices and values are applied only after all lookups have succeeded, so a
            // failed lookup leaves these attributes unchanged.
            ExcitationSource.UpdateSupportedEnumValuePairsAndValue(excitationSourceEnums, defaultExcitationSource);
            ExcitationWireMode.UpdateSupportedEnumValuePairsAndValue(excitationWireModeTypes, defaultExcitationWireMode);
            // The frequency is reset to the device default with no choice list, since that
            // attribute is a free numeric entry.
            InternalExcitationFrequency.CurrentValue = defaultFrequency;

            // The sensitivity value is kept, and only its units are moved to the ratiometric form
            // of the current measurement units.
            RatiometricSensitivity.UpdateRangeAndValue(
                RatiometricSensitivity.CurrentValue,
                RatiometricSensitivity.Minimum,
                RatiometricSensitivity.Maximum,
                UnitsFactory.CreateRatiometricSensitivityUnits(RatiometricUnits(Units.CurrentValue)));
        }

        /// <summary>
        /// Updates the sensor-specific attributes based on the provided channel configuration.
        /// </summary>
        /// <param name="sensorCapabilities">Sensor capabilities from the device.</param>
        /// <param name="channelParameters">Parameters for the channel.</param>
        /// <param name="activeChannels">Other active channels.</param>
        protected override void UpdateSensor(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels)
        {
            // The sensitivity is converted only when the units changed, such as from millimeters
            // per volt to inches per volt.
            if (UnitsChanged)
            {
                // Meters is passed as the base distance unit, and both units go through the
                // ratiometric map, so each must be Millimeters or Inches.
                RatiometricSensitivity.ConvertSensitivityUnits(
                        InstrumentFramework.Units.Meters,
                        RatiometricUnits(PreviousUnits.CurrentValue),
                        RatiometricUnits(Units.CurrentValue),
                        UnitConverter,
                        true);
            }
        }

        /// <summary>
        /// Configures the device driver's sensor-specific portion of a Channel.
        /// </summary>
        /// <param name="driverOperations">Support for driver specific device configuration.</param>
        /// <param name="channelParameters">Parameters for the channel.</param>
        /// <param name="sensorParameters">Parameters for the sensor.</param>
        /// <param name="updateInformation">Information helpful in optimizing the configuration call.</param>
        protected override void ConfigureSensor(IDriverOperations driverOperations, IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation)
        {
            driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
        }

        /// <summary>
        /// Called after the channel-specific DAQmx properties have been retrieved.
        /// </summary>
        /// <param name="sensorName">The DAQmx sensor name (e.g. SensorType.Thermocouple, SensorType.RTD15kOhm). This is only meaningful for temperature channels.</param>
        /// <param name="driverOperations">Driver operations layer.</param>
        /// <param name="baseChannelParameters">The results</param>
        /// <param name="baseSensorParameters">The DAQmx channel configurations</param>
        protected override void QuerySensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters baseChannelParameters, out ISensorParameters baseSensorParameters)
        {
            // The driver fills both outputs before they are cast below.
            driverOperations.QuerySensor(sensorName, SensorType, out baseChannelParameters, out baseSensorParameters);

            // These casts throw InvalidCastException if the driver returns other parameter types.
            var sensorParameters = (SensorParameters)baseSensorParameters;
            var channelParameters = (ChannelParametersWithExcitation)baseChannelParameters;

            // The ratiometric sensitivity is not read back from the driver, so it keeps its
            // configured value.
            this.ExcitationSource.CurrentValue = channelParameters.ExcitationSource;
            this.InternalExcitationVoltage.CurrentValue = sensorParameters.ExcitationVoltage;
            this.InternalExcitationFrequency.CurrentValue = sensorParameters.ExcitationFrequency;
            this.ExcitationWireMode.CurrentValue = sensorParameters.ExcitationWireMode;
        }

        /// <summary>
        /// Gets the IRange supported by a specific sensor in the current configuration context.
        /// </summary>
        /// <param name="sensorCapabilities">Sensor capabilities from the device.</param>
        /// <param name="channelParameters">Channel Parameters.</param>
        /// <returns>Minimum and Maximum Limits, and resolution.</returns>
        protected override IRange GetMaximumRange(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
        {
            var sensorSpecificSensorCapabilities = (ISensorCapabilities)sensorCapabilities;
            // The range uses a fresh SensorParameters snapshot, so it reflects the current limits
            // and excitation settings.
            return sensorSpecificSensorCapabilities.GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        /// <summary>
        /// Updates the units for double attribute.
        /// </summary>
        /// <param name="previousUnits">The previous units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="doubleAttribute">The double attribute.</param>
        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        {
            // The shared distance converter is used for every double attribute of this sensor.
            doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverter);
        }
    }
}
