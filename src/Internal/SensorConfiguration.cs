using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Scale;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
    /// <summary>
    /// SensorConfiguration
    /// </summary>
    internal abstract class SensorConfiguration : IConfigurationExchange, IConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorConfiguration"/> class.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities.</param>
        /// <param name="uiInformation">The UI information.</param>
        protected SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
        {
            // Display fields are copied once from the UI information; later changes to that object
            // are not reflected here.
            SensorType = uiInformation.Function;
            Label = uiInformation.LocalizedFunctionLabel;
            LocalizedName = uiInformation.LocalizedFunctionName;
            Icon = uiInformation.Icon;
            Group = uiInformation.SensorGroup;

            DeviceCapabilities = deviceCapabilities;

            // Create new units dictionary with null unit.
            // This will serve as a placeholder until we can init with suitable value.
            var initUnitsDictionary = new Dictionary<Units, string> { { default(Units), "No Units" } };

            // Units starts on default(Units) with the "No Units" placeholder until Reset or
            // UpdateUnitsAttribute supplies the real supported list.
            Units = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.OnUserAction, new HelpSource(this, nameof(Units)), initUnitsDictionary, default(Units));
            // PreviousUnits shares the same starting value as Units, so UnitsChanged is false
            // after construction.
            PreviousUnits = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.OnUserAction, new HelpSource(this, nameof(PreviousUnits)), initUnitsDictionary, default(Units));
            // Minimum and Maximum start unbounded, defaulting to negative and positive infinity,
            // until UpdateSensorRange narrows them to a real range.
            Minimum = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.OnUserAction, new HelpSource(this, nameof(Minimum)), UnitsFactory.CreateMetricUnits(Units.CurrentValue), double.NegativeInfinity, double.PositiveInfinity, double.NegativeInfinity);
            Maximum = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.OnUserAction, new HelpSource(this, nameof(Maximum)), UnitsFactory.CreateMetricUnits(Units.CurrentValue), double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorConfiguration"/> class.
        /// </summary>
        protected SensorConfiguration(SensorConfiguration clone)
        {
            SensorType = clone.SensorType;
            Label = clone.Label;
            LocalizedName = clone.LocalizedName;
            Icon = clone.Icon;
            Group = clone.Group;
            // The device capabilities are shared by reference with the clone source, while the
            // four attributes below are duplicated so the two instances edit independently.
            DeviceCapabilities = clone.DeviceCapabilities;

            Units = clone.Units.Duplicate();
            PreviousUnits = clone.PreviousUnits.Duplicate();
            Minimum = clone.Minimum.Duplicate();
            Maximum = clone.Maximum.Duplicate();
        }

        /// <summary>
        /// Gets the sensor icon image.
        /// </summary>
        public ImageSource Icon { get; }

        /// <summary>
        /// Gets the sensor label.
        /// </summary>
        public string Label { get; }

        /// <summary>
        /// Gets the sensor name.
        /// </summary>
        public string LocalizedName { get; }

        /// <summary>
        /// Gets the sensor group.
        /// </summary>
        public SensorGroup Group { get; }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        public IDoubleAttribute Minimum { get; }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        public IDoubleAttribute Maximum { get; }

        /// <summary>
        /// Gets the sensor units.
        /// </summary>
        public IEnumAttribute<Units> Units { get; }

        /// <summary>
        /// Gets the type of the sensor.
        /// </summary>
        public SensorType SensorType { get; }

        /// <summary>
        /// Gets the device capabilities.
        /// </summary>
        protected IDeviceCapabilities DeviceCapabilities { get; }

        /// <summary>
        /// Gets the previous units.
        /// </summary>
        protected IEnumAttribute<Units> PreviousUnits { get; }

        /// <summary>
        /// Gets the value of hasUnitChanged.
        /// </summary>
        protected bool UnitsChanged => Units.CurrentValue != PreviousUnits.CurrentValue;

        /// <summary>
        /// Gets the sensor parameters.
        /// </summary>
        protected abstract ISensorParameters SensorParameters { get; }

        /// <summary>
        /// Gets the attributes that must be synchronized with workers.
        /// </summary>
        /// <returns>The attributes.</returns>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // Both Units and PreviousUnits are synchronized so workers can tell whether a units
            // change is still pending.
            List<IAttribute> synchronizedAttributesList = new List<IAttribute>
            {
                Minimum,
                Maximum,
                Units,
                PreviousUnits,
            };

            IEnumerable<IAttribute> sensorAttributes = CollectSynchronizedSensorAttributes();
            synchronizedAttributesList.AddRange(sensorAttributes);

            return synchronizedAttributesList;
        }

        /// <summary>
        /// Gets the attributes to be shown on configuration view.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The collection of view model attributes</returns>
        public IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            List<IViewModelAttribute> commonViewModelAttributes = new List<IViewModelAttribute>
            {
                Units.CreateEnumViewModelAttribute(instrument, parent, InstrumentFramework.Resources.Strings.Units, EnumControlType.DropDown),
                Minimum.CreateDoubleViewModelAttribute(instrument, parent, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Minimum, Controls.NumericTextBoxInteractionModes.DecimalIncrement),
                Maximum.CreateDoubleViewModelAttribute(instrument, parent, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Maximum, Controls.NumericTextBoxInteractionModes.DecimalIncrement),
            };

            IEnumerable<IViewModelAttribute> sensorViewModelAttributes = CreateSensorViewModelAttributes(instrument, parent);
            commonViewModelAttributes.AddRange(sensorViewModelAttributes);

            return commonViewModelAttributes;
        }

        /// <summary>
        /// Configures the device.
        /// </summary>
        /// <param name="driverOperations">The driver operations.</param>
        /// <param name="channelParameters">The channel parameters.</param>
        /// <param name="activeChannels">The active channels.</param>
        /// <param name="updateInformation">The update information.</param>
        public void Configure(IDriverOperations driverOperations, IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels, IUpdateInformation updateInformation)
        {
            // Order matters: the sensor is updated from the active capabilities first, then the
            // range is adjusted, the range is applied, and only then is the driver configured with
            // the resulting parameters.
            UpdateSensor(GetActiveSensorCapabilities(channelParameters.Source), channelParameters, activeChannels);
            var adjustedRange = GetAdjustedRange(channelParameters);
            UpdateSensorRange(adjustedRange);
            ISensorParameters sensorParameters = SensorParameters;
            ConfigureSensor(driverOperations, channelParameters, sensorParameters, updateInformation);
            // Clearing the change flag last lets UpdateSensorRange convert Minimum and Maximum
            // from the old units before the pending change is marked as handled.
            ResetUnitChange();
        }

        /// <summary>
        /// Duplicates the instance.
        /// </summary>
        public abstract SensorConfiguration Duplicate();

        public abstract IEnumerable<IAttribute> GetAttributesCausingLayoutChange();

        /// <summary>
        /// Create a channel parameters for this sensor configuration.
        /// </summary>
        /// <param name="name">The channel name.</param>
        /// <param name="enabled">The channel enabled status.</param>
        /// <param name="source">The channel source.</param>
        /// <param name="terminalConfiguration">The channel terminal configuration.</param>
        /// <param name="coupling">The channel coupling.</param>
        /// <returns>Channel parameters.</returns>
        public abstract IChannelParameters CreateChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling);

        /// <summary>
        /// Query sensor parameters.
        /// </summary>
        /// <param name="sensorName">The channel name.</param>
        /// <param name="driverOperations">Driver operations instance.</param>
        /// <param name="channelParameters">Channel parameters.</param>
        public void Query(string sensorName, IDriverOperations driverOperations, out IChannelParameters channelParameters)
        {
            QuerySensor(sensorName, driverOperations, out channelParameters, out ISensorParameters sensorParameters);
            // Only the units are copied back here; any other queried sensor values are handled by
            // the QuerySensor override.
            Units.CurrentValue = sensorParameters.Units;
        }

        /// <summary>
        /// Exchanges the configuration.
        /// </summary>
        /// <param name="lexicon">The configuration lexicon.</param>
        /// <param name="container">The JSON container.</param>
        /// <param name="export">Specifies whether the exchange is for export or not.</param>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            // The cast throws InvalidCastException if a different lexicon implementation is passed
            // in.
            ConfigurationLexicon commonLexicon = (ConfigurationLexicon)lexicon;
            lexicon.ExchangeConfiguration(container, commonLexicon.Minimum, Minimum, export);
            lexicon.ExchangeConfiguration(container, commonLexicon.Maximum, Maximum, export);
            lexicon.ExchangeConfiguration(container, commonLexicon.Units, Units, export);

            // On import the loaded units become the baseline, so no conversion is applied to the
            // Minimum and Maximum values just loaded with them.
            if (!export)
            {
                //// Reset unit change
                ResetUnitChange();

                // Update units and range
                Minimum.UpdateRangeAndValue(Minimum.CurrentValue, Minimum.Minimum, Minimum.Maximum, UnitsFactory.CreateMetricUnits(Units.CurrentValue));
                // Values and bounds are kept as loaded; only their unit label is refreshed to
                // match the imported units.
                Maximum.UpdateRangeAndValue(Maximum.CurrentValue, Maximum.Minimum, Maximum.Maximum, UnitsFactory.CreateMetricUnits(Units.CurrentValue));
            }

            // Runs after the common fields so sensor-specific data is exchanged once units and
            // range are already in place.
            ExchangeSensorConfiguration(commonLexicon, container, export);
        }

        /// <summary>
        /// Gets the default coupling value for the specified channel
        /// </summary>
        /// <param name="channelParameters">The channel parameters.</param>
        /// <returns>Coupling value.</returns>
        public Coupling GetDefaultCoupling(IChannelParameters channelParameters)
        {
            return ((ISourceCapabilities)DeviceCapabilities.CapabilitiesForSource(channelParameters.Source)).DefaultCouplingForSensor(channelParameters, SensorParameters);
        }

        /// <summary>
        /// Gets enabled coupling values for the specified channel.
        /// </summary>
        /// <param name="channelParameters">The channel parameters.</param>
        /// <returns>Coupling types.</returns>
        public IEnumerable<Coupling> GetSupportedCouplings(IChannelParameters channelParameters)
        {
            return ((ISourceCapabilities)DeviceCapabilities.CapabilitiesForSource(channelParameters.Source)).SupportedCouplingsForSensor(channelParameters, SensorParameters);
        }

        /// <summary>
        /// Resets the variable attributes.
        /// </summary>
        public void Reset(string source)
        {
            // Reset does nothing when the active capabilities report no units, leaving the current
            // units and sensor settings as they are.
            ISensorCapabilities sensorCapabilities = GetActiveSensorCapabilities(source);
            IEnumerable<Units> units = sensorCapabilities.Units;

            if (units.Any())
            {
                UpdateUnitsAttribute(units);
                ResetSensor(sensorCapabilities, source);
            }
        }

        /// <summary>
        /// Updates the common sensor capabilities after setting the sensor parameters.
        /// </summary>
        /// <param name="driverOperations">The driver operations instance.</param>
        /// <param name="channelParameters">The channel parameters.</param>
        public void UpdateCommonSensorCapabilities(IDriverOperations driverOperations, IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels)
        {
            UpdateSensor(GetActiveSensorCapabilities(channelParameters.Source), channelParameters, activeChannels);
            // Unlike Configure, this applies the maximum range for the source rather than the
            // adjusted range.
            UpdateSensorRange(GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters));
        }

        /// <summary>
        /// Gets the value an EnumAttribute based on the sensor type.
        /// </summary>
        /// <typeparam name="TEnumType">The type of the enum.</typeparam>
        /// <param name="enumVal">The enum value to which the attribute will determine.</param>
        /// <returns>An Enum attribute for the specified item.</returns>
        protected static IEnumValueInformation EnumValueInformationFormatter<TEnumType>(TEnumType enumVal)
        {
            // Display text is looked up by the enum member name; a missing resource gives a null
            // string.
            return new EnumValueInformation()
            {
                Enabled = true,
                ValueAsString = Resources.Strings.ResourceManager.GetString(enumVal.ToString(), Resources.Strings.Culture)
            };
        }

        /// <summary>
        /// Gets active sensor capabilities for the specified source.
        /// </summary>
        /// <returns>Sensor capabilities.</returns>
        protected ISensorCapabilities GetActiveSensorCapabilities(string source)
        {
            return DeviceCapabilities.CapabilitiesForSensorType(SensorType, source);
        }

        /// <summary>
        /// Updates the sensor range.
        /// </summary>
        protected void UpdateSensorRange(IRange range)
        {
            // While either attribute still has no base units, which is the constructor state, only
            // the bounds are set and no conversion is attempted.
            if (string.IsNullOrEmpty(Maximum.Units.BaseUnits) || string.IsNullOrEmpty(Minimum.Units.BaseUnits))
            {
                Minimum.UpdateRange(range.Minimum, range.Maximum, UnitsFactory.CreateMetricUnits(Units.CurrentValue));
                Maximum.UpdateRange(range.Minimum, range.Maximum, UnitsFactory.CreateMetricUnits(Units.CurrentValue));
            }
            else
            {
                // When units have changed, the existing values are first converted from the
                // previous units to the sensor parameter units, then the new bounds are applied.
                if (UnitsChanged)
                {
                    UpdateUnitsForDoubleAttribute(PreviousUnits.CurrentValue, SensorParameters.Units, Minimum);
                    UpdateUnitsForDoubleAttribute(PreviousUnits.CurrentValue, SensorParameters.Units, Maximum);
                }

                Minimum.UpdateRange(range.Minimum, range.Maximum, UnitsFactory.CreateMetricUnits(Units.CurrentValue));
                Maximum.UpdateRange(range.Minimum, range.Maximum, UnitsFactory.CreateMetricUnits(Units.CurrentValue));
            }
        }

        /// <summary>
        /// Updates the units attribute and the units of the minimum and maximum attributes.
        /// </summary>
        /// <param name="unitsList">The supported units.</param>
        protected void UpdateUnitsAttribute(IEnumerable<Units> unitsList)
        {
            var currentUnits = Units.CurrentValue;
            // ToDictionary throws on duplicate units in the list.
            Dictionary<Units, string> unitsDictionary = unitsList.ToDictionary(units => units, units => UnitsFactory.CreateMetricUnits(units).Units);

            // Reset unit to default only when current unit is not available
            if (!unitsList.Contains(Units.CurrentValue))
            {
                // First throws on an empty list; Reset only calls this after checking Any.
                currentUnits = unitsList.First();
            }

            Units.UpdateSupportedEnumValuePairsAndValue(unitsDictionary, currentUnits);
            // PreviousUnits is kept equal to Units, so switching the supported list never counts
            // as a user units change.
            PreviousUnits.UpdateSupportedEnumValuePairsAndValue(unitsDictionary, currentUnits);

            Minimum.UpdateRangeAndValue(Minimum.CurrentValue, Minimum.Minimum, Minimum.Maximum, UnitsFactory.CreateMetricUnits(Units.CurrentValue));
            Maximum.UpdateRangeAndValue(Maximum.CurrentValue, Maximum.Minimum, Maximum.Maximum, UnitsFactory.CreateMetricUnits(Units.CurrentValue));
        }

        protected abstract void ResetSensor(ISensorCapabilities sensorCapabilities, string source);

        protected abstract void UpdateSensor(ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels);

        protected abstract IEnumerable<IAttribute> CollectSynchronizedSensorAttributes();

        protected abstract IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent);

        protected abstract void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute);

        protected abstract void ConfigureSensor(IDriverOperations driverOperations, IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation);

        protected abstract void QuerySensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters channelParameters, out ISensorParameters sensorParameters);

        protected abstract void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export);

        protected abstract IRange GetMaximumRange(ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters);

        protected abstract IRange GetAdjustedRange(IChannelParameters channelParameters);

        private void ResetUnitChange()
        {
            PreviousUnits.CurrentValue = Units.CurrentValue;
        }
    }
}
