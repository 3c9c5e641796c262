using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using JetBrains.Annotations;
using NationalInstruments.Controls;
using NationalInstruments.DataManagement;
using NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using Strings = NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Strain.Internal {
	/// <summary>
	/// Represents the bridge strain sensor configuration.
	/// </summary>
	internal sealed class SensorConfiguration : Bridge.Internal.SensorConfiguration {
		/// <summary>
		/// In strain units these defaults give a span from -0.001 to 0.001, symmetric around zero.
		/// </summary>
		private static readonly double DefaultMinimumValue = -0.001;
		private static readonly double DefaultMaximumValue = 0.001;

		/// <summary>
		///  Initializes a new instance of the SensorConfiguration class.
		/// </summary>
		/// <param name="deviceCapabilities">The all capbilities of the device.</param>
		/// <param name="uiInformation">The user interface information of the sensor.</param>
		public SensorConfiguration(
			[NotNull] IDeviceCapabilities deviceCapabilities,
			[NotNull] UIInformation uiInformation) : base(deviceCapabilities, uiInformation) {

			// The arguments are units, minimum, maximum, default and 5; the boolean is true only
			// for the two ohm values and false for gage factor and Poisson ratio.
			LeadResistance = CreateDoubleAttribute(InstrumentFramework.Units.Ohms, 0.0, 1000.0, SensorCapabilities.DefaultLeadResistance, 5, true, new HelpSource(this, nameof(LeadResistance)));
			GageFactor = CreateDoubleAttribute(InstrumentFramework.Units.StrainPercent, 0.0, 10.0, SensorCapabilities.DefaultGageFactor, 5, false, new HelpSource(this, nameof(GageFactor)));
			GageResistance = CreateDoubleAttribute(InstrumentFramework.Units.Ohms, 0.0, 1000.0, SensorCapabilities.DefaultGageResistance, 5, true, new HelpSource(this, nameof(GageResistance)));
			// The help key is the literal "PoissonRation", not nameof(PoissonRatio); renaming the
			// property does not change this key, and the key must match its help entry.
			PoissonRatio = CreateDoubleAttribute(InstrumentFramework.Units.StrainPercent, 0, 1, SensorCapabilities.DefaultPoissonRatio, 5, false, new HelpSource(this, "PoissonRation"));
			// Strain gages offer the numbered bridge configurations, not the base's full, half and
			// quarter ones.
			BridgeConfiguration = CreateBridgeConfigurationAttribute(deviceCapabilities, new HelpSource(this, nameof(BridgeConfiguration)));
			// Set after the base constructor so the strain defaults replace whatever minimum and
			// maximum the base class gives.
			Minimum.CurrentValue = DefaultMinimumValue;
			Maximum.CurrentValue = DefaultMaximumValue;
		}

		/// <summary>
		/// Each attribute is duplicated instead of shared, so editing the copy leaves the source
		/// configuration unchanged.
		/// </summary>
		private SensorConfiguration([NotNull] SensorConfiguration clone) : base(clone){
			LeadResistance = clone.LeadResistance.Duplicate();
			GageFactor = clone.GageFactor.Duplicate();
			GageResistance = clone.GageResistance.Duplicate();
			PoissonRatio = clone.PoissonRatio.Duplicate();
		}

		#region query/configure from instrument

		/// <summary>
		/// Gets the gage factor attribute. The gage factor is the ratio of the relative change in element resistance RG to the strain E.
		/// </summary>
		public IDoubleAttribute GageFactor { get; }

		/// <summary>
		/// Gets the gage resistance nominal attribute.
		/// </summary>
		public IDoubleAttribute GageResistance { get; }

		/// <summary>
		/// Gets the Poisson Ratio attribute.
		/// </summary>
		public IDoubleAttribute PoissonRatio { get; }

		/// <summary>
		/// Gets the Lead Resistance attribute.
		/// </summary>
		public IDoubleAttribute LeadResistance { get; }
		#endregion

		/// <summary>
		/// Gets sensor paramters from the sensor configuration.
		/// </summary>
		protected override ISensorParameters SensorParameters =>
			new SensorParameters(Minimum.CurrentValue,
				Maximum.CurrentValue,
				Units.CurrentValue,
				BridgeConfiguration.CurrentValue,
				ExcitationVoltage,
				LeadResistance.CurrentValue,
				EnableNullOffset.CurrentValue,
				InitialVoltage.CurrentValue,
				EnableShuntCalibration.CurrentValue,
				GainAdjustment.CurrentValue,
				ShuntCalibrationSelect.CurrentValue,
				ShuntCalibrationSource.CurrentValue,
				ShuntCalibrationResistance,
				GageFactor.CurrentValue,
				GageResistance.CurrentValue,
				PoissonRatio.CurrentValue);


		/// <summary>
		/// Returns a duplicate of the instance.
		/// </summary>
		/// <returns></returns>
		public override AnalogInput.Internal.SensorConfiguration Duplicate()
			=> new SensorConfiguration(this);

		/// <summary>
		/// Collects the bridge sensor attributes that are synchronize-able.
		/// It is the responsibility of the derived class to call this method and call 
		/// any required xy scale synchronization operations.
		/// </summary>

		protected override IEnumerable<IAttribute> CollectSynchronizedBridgeSensorAttributes()
		{
			// These four are the strain-specific attributes; an attribute left off this list is
			// not synchronized with the other bridge attributes.
			return new List<IAttribute>{GageFactor, GageResistance, PoissonRatio, LeadResistance};
		}

		#region user interface support

		/// <summary>
		/// Creates bridge view model attributes.
		/// </summary>
		/// <param name="instrument">The instrument.</param>
		/// <param name="parent">The parent group attribute under which view model attributes are added.</param>
		/// <returns>List of bridge view model attributes.</returns>
		protected override IEnumerable<IViewModelAttribute> CreateBridgeViewModelAttributes(
			IInstrument instrument, IGroupViewModelAttribute parent)
		{
			// Lead resistance goes into this Bridge group below, not into the Strain group, so it
			// is shown next to the common bridge settings.
			var bridgeConfigurationGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Strings.Bridge,
				false, false, parent, new HelpSource(this, "BridgeConfigurationGroup"));

			var commonBridgeViewModelAttributes = CreateCommonBridgeSensorConfigurationViewModelAttributes(
				instrument, bridgeConfigurationGroup);

			var strainConfigurationGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Strings.Strain, false, false, 
				parent, new HelpSource(this, "StrainConfigurationGroup"));

			var strainViewModelAttributes = new List<IViewModelAttribute>
			{
				GageFactor.CreateDoubleViewModelAttribute(instrument, strainConfigurationGroup,
					Strings.GageFactor,
					NumericTextBoxInteractionModes.NoSelectionOnActivated),
				GageResistance.CreateDoubleViewModelAttribute(instrument, strainConfigurationGroup,
					Strings.NominalGageResistance,
					NumericTextBoxInteractionModes.NoSelectionOnActivated),
				PoissonRatio.CreateDoubleViewModelAttribute(instrument, strainConfigurationGroup,
					Strings.PoissonRatio,
					NumericTextBoxInteractionModes.NoSelectionOnActivated)
			};
			commonBridgeViewModelAttributes.Add(LeadResistance.CreateDoubleViewModelAttribute(instrument, bridgeConfigurationGroup,
					Strings.LeadWireResistance, NumericTextBoxInteractionModes.NoSelectionOnActivated));

			// Children are assigned only after both child lists exist, because the lists are built
			// against these groups as parents.
			bridgeConfigurationGroup.Children = commonBridgeViewModelAttributes;
			strainConfigurationGroup.Children = strainViewModelAttributes;

			// Bridge comes before Strain, and this order sets the order of the groups on screen.
			return new List<IViewModelAttribute>
			{
				bridgeConfigurationGroup, strainConfigurationGroup
			};
		}

		/// <summary>
		/// Queries the sensor hardware via driver's reader and configures the sensor from hardware.
		/// The purpose of this method is to configure the sensor attributes that are not controllable 
		/// via user interface but rather queryable only from the hardware. Ex: persistent device level calibration.
		/// </summary>
		/// <param name="sensorName">The sensor name.</param>
		/// <param name="driverOperations">The driver (reader).</param>
		/// <param name="channelParameters">The channel parameters.</param>
		/// <param name="baseSensorParameters">The sensor parameters.</param>
		protected override void QueryBridgeSensor(string sensorName, IDriverOperations driverOperations, 
			out IChannelParameters channelParameters, out ISensorParameters baseSensorParameters)
		{
			// The cast below expects the driver to return strain SensorParameters for this sensor
			// type; any other type throws InvalidCastException.
			driverOperations.QuerySensor(sensorName, SensorType, out channelParameters, out baseSensorParameters);
			var sensorParameters = (SensorParameters) baseSensorParameters;

			// Only the strain values are copied here; the channel parameters go back to the caller
			// through the out parameters.
			GageFactor.CurrentValue = sensorParameters.GageFactor;
			GageResistance.CurrentValue = sensorParameters.GageResistance;
			PoissonRatio.CurrentValue = sensorParameters.PoissonRatio;
			LeadResistance.CurrentValue = sensorParameters.LeadResistance;
		}

		/// <summary>
		/// Exchanges the bridge sensor configuration.
		/// </summary>
		/// <param name="lexicon">The configuration lexicon that represents the schema of data to serialize/deserialize.</param>
		/// <param name="container">The configuration container.</param>
		/// <param name="export">Indicates whether or not the call is for exporting (serialization).</param>
		/// JContainer is the common base class for JArray and JObject.
		protected override void ExchangeBridgeSensorConfiguration(
			[NotNull] ConfigurationLexicon lexicon,
			[NotNull] JContainer container, bool export) {
			// The same calls handle both saving and loading, chosen by the export flag, so the
			// order of these four lines is the same in both directions.
			lexicon.ExchangeConfiguration(container, lexicon.GageFactor, GageFactor, export);
			lexicon.ExchangeConfiguration(container, lexicon.GageResistance, GageResistance, export);
			lexicon.ExchangeConfiguration(container, lexicon.PoissonRatio, PoissonRatio, export);
			lexicon.ExchangeConfiguration(container, lexicon.LeadResistance, LeadResistance, export);
		}

		/// <summary>
		/// Restores the sensor into defaults.
		/// </summary>
		/// <param name="source">The sensor source.</param>
		protected override void ResetBridgeSensor(AnalogInput.Bridge.ISensorCapabilities bridgeSensorCapabilities, string source)
		{
			// Lead resistance is not reset here and keeps its current value.
			var defaults = SensorCapabilities.DefaultSensorParameters;
			GageFactor.CurrentValue = defaults.GageFactor;
			PoissonRatio.CurrentValue = defaults.PoissonRatio;
			var strainSensorCapabilities = (ISensorCapabilities) bridgeSensorCapabilities;
			// Gage resistance comes from the capabilities for this source, not from the 350 ohm
			// constant, so the default can differ from one source to another.
			GageResistance.CurrentValue = strainSensorCapabilities.GetDefaultGageResistance(source);
		}

		/// <summary>
		/// Updates the sensor based on the changed attributes.
		/// </summary>
		protected override void UpdateBridgeSensor()
		{
		}
		#endregion

		protected override IRange GetMaximumBridgeRange(
			AnalogInput.Bridge.ISensorCapabilities bridgeSensorCapabilities, IChannelParameters channelParameters)
			=> ((ISensorCapabilities) bridgeSensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);

		protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
		{
		}

		private new static IEnumAttribute<BridgeConfiguration> CreateBridgeConfigurationAttribute(
			IDeviceCapabilities deviceCapabilities, [NotNull] IHelpSource helpSource)
			=>
			AttributeFactory.CreateEnumAttribute(
				AttributeAccessBehavior.MonitorModeReadOnly,
				UpdateBehavior.ApplyOnIdle,
				helpSource,
				new Dictionary<BridgeConfiguration, string>
				{
					{AnalogInput.Bridge.BridgeConfiguration.FullBridgeI, Strings.FullBridgeI},
					{AnalogInput.Bridge.BridgeConfiguration.FullBridgeII, Strings.FullBridgeII},
					{AnalogInput.Bridge.BridgeConfiguration.FullBridgeIII, Strings.FullBridgeIII},
					{AnalogInput.Bridge.BridgeConfiguration.HalfBridgeI, Strings.HalfBridgeI},
					{AnalogInput.Bridge.BridgeConfiguration.HalfBridgeII, Strings.HalfBridgeII},
					{AnalogInput.Bridge.BridgeConfiguration.QuarterBridgeI, Strings.QuarterBridgeI},
					{AnalogInput.Bridge.BridgeConfiguration.QuarterBridgeII, Strings.QuarterBridgeII}
				}, AnalogInput.Bridge.BridgeConfiguration.QuarterBridgeI);

		/// <summary>
		/// The adjusted range is the maximum range for the capabilities that are active on the
		/// channel's source.
		/// </summary>
		protected override IRange GetAdjustedRange(IChannelParameters channelParameters) =>
			GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);

	}
}
