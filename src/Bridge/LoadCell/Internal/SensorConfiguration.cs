/*
 * Abstract load-cell layer over the bridge sensor configuration that adds two attributes, nominal
 * bridge resistance and ratiometric sensitivity, and wires them into each base-class hook:
 * parameter snapshot, synchronized attributes, view-model groups, driver query, JSON exchange,
 * reset, unit updates and range computation. A subclass supplies only UnitConverter, which is used
 * both to convert the sensitivity and to convert other double attributes when the units change.
 * GetAdjustedRange combines the capabilities' maximum range with the null-offset initial voltage
 * and the gain adjustment.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.LoadCell.Internal
{
    internal abstract class SensorConfiguration : Bridge.Internal.SensorConfiguration
    {
        public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation) : base(deviceCapabilities, uiInformation)
        {
            // Nominal resistance is in ohms, limited to 0 through positive infinity, and starts at
            // SensorCapabilities.DefaultBridgeResistance.
            NominalBridgeResistance = CreateDoubleAttribute(InstrumentFramework.Units.Ohms, 0, double.PositiveInfinity, SensorCapabilities.DefaultBridgeResistance, 5, true, new HelpSource(this, nameof(NominalBridgeResistance)));
            // Sensitivity has no bound in either direction, so negative values are allowed. Its
            // units are built from the currently selected Units, and its starting value is looked
            // up by this sensor's Function.
            RatiometricSensitivity = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly,
                                                                                     UpdateBehavior.ReconfigureChannel,
                                                                                     new HelpSource(this, nameof(RatiometricSensitivity)),
                                                                                     UnitsFactory.CreateRatiometricSensitivityUnits(Units.CurrentValue),
                                                                                     double.NegativeInfinity,
                                                                                     double.PositiveInfinity,
                                                                                     SensorCapabilities.DefaultRatiometricSensitivityForSensorType[uiInformation.Function]);
        }

        protected SensorConfiguration(SensorConfiguration clone) : base(clone)
        {
            // Each attribute is taken through its own Duplicate() rather than by sharing the
            // clone's reference. The base constructor runs first and handles the inherited
            // attributes.
            NominalBridgeResistance = clone.NominalBridgeResistance.Duplicate();
            RatiometricSensitivity = clone.RatiometricSensitivity.Duplicate();
        }

        public IDoubleAttribute RatiometricSensitivity { get; }
        public IDoubleAttribute NominalBridgeResistance { get; }

        protected abstract UnitConverterDelegate UnitConverter { get; }

        /// <summary>
        /// A new snapshot is built on each get, so it always reflects the values at the moment of
        /// access. The arguments are positional and must follow the SensorParameters constructor's
        /// order.
        /// </summary>
        protected override ISensorParameters SensorParameters
        { 
            get 
            { 
                return new SensorParameters(SensorType, 
                                            Minimum.CurrentValue, 
                                            Maximum.CurrentValue,
                                            Units.CurrentValue, 
                                            BridgeConfiguration.CurrentValue, 
                                            ExcitationVoltage, 
                                            EnableNullOffset.CurrentValue, 
                                            InitialVoltage.CurrentValue, 
                                            EnableShuntCalibration.CurrentValue,
                                            GainAdjustment.CurrentValue,
                                            ShuntCalibrationSelect.CurrentValue,
                                            ShuntCalibrationSource.CurrentValue,
                                            ShuntCalibrationResistance, 
                                            RatiometricSensitivity.CurrentValue, 
                                            NominalBridgeResistance.CurrentValue);
            } 
        }

        protected override IEnumerable<IAttribute> CollectSynchronizedBridgeSensorAttributes()
        {
            // These two are the attributes this layer hands to the base class to keep
            // synchronized, in addition to whatever the base collects itself.
            return new List<IAttribute> { RatiometricSensitivity, NominalBridgeResistance };
        }

        protected override IEnumerable<IViewModelAttribute> CreateBridgeViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            // Two sibling groups are created under parent: Bridge, for wiring and resistance, and
            // Sensor Configuration, for sensitivity.
            var bridgeConfigurationGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Resources.Strings.Bridge,
                                                                                                   false,
                                                                                                   false,
                                                                                                   parent,
                                                                                                   new HelpSource(this, "BridgeConfigurationGroup"));
            // The common bridge attributes come back as a list that this code then extends, so
            // nominal resistance is shown after them.
            var bridgeConfigurationAttributes = CreateCommonBridgeSensorConfigurationViewModelAttributes(instrument, bridgeConfigurationGroup);
            bridgeConfigurationAttributes.Add(NominalBridgeResistance.CreateDoubleViewModelAttribute(instrument,
                                                                                                     bridgeConfigurationGroup,
                                                                                                     Resources.Strings.NominalResistance,
                                                                                                     NationalInstruments.Controls.NumericTextBoxInteractionModes.TextInput));
            
            var sensorConfigurationGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Resources.Strings.SensorConfiguration,
                                                                                                   false,
                                                                                                   false,
                                                                                                   parent,
                                                                                                   new HelpSource(this, "SensorConfigurationGroup"));
            IEnumerable<IViewModelAttribute> sensorAttributes = new List<IViewModelAttribute>()
            {
                RatiometricSensitivity.CreateDoubleViewModelAttribute(instrument,
                                                                      sensorConfigurationGroup,
                                                                      Resources.Strings.RatiometricSensitivity,
                                                                      NationalInstruments.Controls.NumericTextBoxInteractionModes.TextInput)
            };

            // Children are assigned only after the child attributes exist, because each child was
            // created with its group as parent.
            bridgeConfigurationGroup.Children = bridgeConfigurationAttributes;
            sensorConfigurationGroup.Children = sensorAttributes;

            return new List<IViewModelAttribute> { bridgeConfigurationGroup, sensorConfigurationGroup };
        }

        protected override void QueryBridgeSensor(string sensorName, 
                                                  IDriverOperations driverOperations, 
                                                  out IChannelParameters channelParameters,
                                                  out ISensorParameters baseSensorParameters)
        {
            // The driver fills both out parameters. Only the load-cell fields are copied into
            // attributes here.
            driverOperations.QuerySensor(sensorName, SensorType, out channelParameters, out baseSensorParameters);
            // The cast throws InvalidCastException if the driver returns sensor parameters of
            // another type.
            var sensorParameters = (SensorParameters)baseSensorParameters;
            NominalBridgeResistance.CurrentValue = sensorParameters.NominalBridgeResistance;
            RatiometricSensitivity.CurrentValue = sensorParameters.RatiometricSensitivity;
        }

        protected override void ExchangeBridgeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The same calls serve import and export, and export decides the direction of each
            // exchange.
            lexicon.ExchangeConfiguration(container, lexicon.RatiometricSensitivity, RatiometricSensitivity, export);
            lexicon.ExchangeConfiguration(container, lexicon.NominalBridgeResistance, NominalBridgeResistance, export);

            if (!export)
            {
                // After import, the sensitivity keeps its value and limits but gets units rebuilt
                // from the current Units, so its units follow the imported Units selection.
                RatiometricSensitivity.UpdateRangeAndValue(RatiometricSensitivity.CurrentValue,
                                                           RatiometricSensitivity.Minimum,
                                                           RatiometricSensitivity.Maximum,
                                                           UnitsFactory.CreateRatiometricSensitivityUnits(Units.CurrentValue));
            }
        }

        protected override void ResetBridgeSensor(Bridge.ISensorCapabilities bridgeSensorCapabilities, string source)
        {
            // The defaults are looked up by sensor type, while the resistance default comes from
            // the active capabilities for the given source.
            var defaultParameters = SensorCapabilities.GetDefaultSensorParameters(this.SensorType);
            var loadCellSensorCapabilities = (ISensorCapabilities)bridgeSensorCapabilities;

            // The resistance default is coerced into the attribute's 0 to infinity range before it
            // is set.
            NominalBridgeResistance.CoerceAndUpdateValue(loadCellSensorCapabilities.GetDefaultBridgeResistance(source));

            // Sensitivity units use the first unit the capabilities report, and First throws if
            // that sequence is empty.
            RatiometricSensitivity.UpdateRangeAndValue(defaultParameters.RatiometricSensitivity,
                                                       RatiometricSensitivity.Minimum,
                                                       RatiometricSensitivity.Maximum,
                                                       UnitsFactory.CreateRatiometricSensitivityUnits(bridgeSensorCapabilities.Units.First()));
        }

        protected override void UpdateBridgeSensor()
        {
            // Load Cell-specific operations
            if (UnitsChanged)
            {
                // This runs only when the units changed. It converts the sensitivity from
                // PreviousUnits to the current Units through the subclass UnitConverter.
                RatiometricSensitivity.ConvertSensitivityUnits(InstrumentFramework.Units.VoltsPerPoundForce, PreviousUnits.CurrentValue, Units.CurrentValue, UnitConverter, true);
            }
        }

        protected override IRange GetMaximumBridgeRange(Bridge.ISensorCapabilities bridgeSensorCapabilities, IChannelParameters channelParameters)
        {
            // The cast assumes the load-cell capabilities interface, and the current
            // SensorParameters snapshot is passed so the range reflects the present attribute
            // values.
            return ((ISensorCapabilities)bridgeSensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
        }

        protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
        {
            // Every double attribute the base asks to convert uses this same subclass converter.
            doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverter);
        }

        protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
        {
            // Lastly solve for adjusted range.  Need to figure out what initial voltage translates to for units.
            var initialVoltageUnits = 0.0;
            if (EnableNullOffset.CurrentValue)
            {
                // For example, a RatiometricSensitivity of 2 becomes 0.002; with an excitation of
                // 10 and an initial voltage of 0.001, the offset is 0.001 / 0.02 = 0.05 units.
                // Because these are doubles, a zero sensitivity or excitation gives infinity or
                // NaN rather than an exception.
                var sensitivity = RatiometricSensitivity.CurrentValue / 1000.0;
                initialVoltageUnits = InitialVoltage.CurrentValue / (sensitivity * ExcitationVoltage);
            }

            // Now that we have the initial voltage in device units, we can compute the adjusted range.
            var maxRange = GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
            // The offset is subtracted before the gain is applied. Continuing the example with a
            // maximum range of -100 to 100 and a gain of 1, the result is -100.05 to 99.95; with
            // null offset off, the range is only scaled by the gain.
            var adjustedMin = (maxRange.Minimum - initialVoltageUnits) * GainAdjustment.CurrentValue;
            var adjustedMax = (maxRange.Maximum - initialVoltageUnits) * GainAdjustment.CurrentValue;

            // The adjusted range keeps the units of the maximum range it was derived from.
            return RangeFactory.CreateDoubleRange(adjustedMin, adjustedMax, maxRange.Units);
        }
    }
}
