/*
 * Holds the shared attribute model for bridge-type analog input sensors: excitation, bridge
 * configuration, null-offset and shunt calibration. Each setting is an attribute that the base
 * sensor configuration synchronizes, serializes and binds to the UI, while abstract hooks let
 * derived classes add their own attributes and driver queries. ResetSensor fills attributes from
 * capability defaults, and UpdateSensor narrows choices to what the current source supports.
 * QuerySensor reads driver state back into the attributes and then runs PerformCalibrationUpdates,
 * which may measure calibration values on the hardware. The view-model builders choose which child
 * editors appear from the current excitation source, shunt support and shunt source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NationalInstruments.Controls.Primitives;
using NationalInstruments.InstrumentFramework.AnalogInput.Bridge;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Internal
{
	/// <summary>
	/// Bridge-sensor layer of the sensor configuration. The sealed overrides below handle the
	/// common bridge attributes and then call the abstract Bridge hooks, so a derived class only
	/// supplies its sensor-specific parts.
	/// </summary>
	internal abstract class SensorConfiguration : NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration
	{
		/// <summary>
		/// Called first from ResetSensor, before the common excitation and calibration attributes
		/// are reset to capability defaults.
		/// </summary>
		protected abstract void ResetBridgeSensor(ISensorCapabilities bridgeSensorCapabilities, string source);

		/// <summary>
		/// Called first from UpdateSensor, before the excitation voltage and shunt attributes are
		/// recomputed.
		/// </summary>
		protected abstract void UpdateBridgeSensor();

		/// <summary>
		/// Must return a ChannelParametersWithExcitation and a SensorParameters, because
		/// QuerySensor casts both outputs to those types; any other type throws
		/// InvalidCastException.
		/// </summary>
		protected abstract void QueryBridgeSensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters channelParameters, out ISensorParameters baseSensorParameters);

		protected abstract IRange GetMaximumBridgeRange(ISensorCapabilities bridgeSensorCapabilities, IChannelParameters channelParameters);

		protected abstract IEnumerable<IAttribute> CollectSynchronizedBridgeSensorAttributes();

		/// <summary>
		/// Runs after the common bridge attributes have been exchanged, so derived entries follow
		/// them in the same container.
		/// </summary>
		protected abstract void ExchangeBridgeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export);

		protected abstract IEnumerable<IViewModelAttribute> CreateBridgeViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent);

		public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
			: base(deviceCapabilities, uiInformation)
		{
			// Bridge configuration and excitation source start with their full choice lists;
			// ResetSensor and UpdateSensor later narrow them to what the capabilities allow for
			// the selected source.
			this.BridgeConfiguration = CreateBridgeConfigurationAttribute(deviceCapabilities, new HelpSource(this, "BridgeConfiguration"));
			this.ExcitationSource = CreateExcitationSourceAttribute(deviceCapabilities, new HelpSource(this, "ExcitationSource"));
			ExternalExcitationVoltage = CreateDoubleAttribute(InstrumentFramework.Units.Volts, 0.0, 100.0, SensorCapabilities.DefaultExternalExcitationVoltage, 5, true, new HelpSource(this, "ExcitationVoltage"));
			// Starts with a single NaN entry labelled with an empty string; ResetSensor replaces
			// these pairs with the device's internal voltages, but only when Internal is a
			// supported excitation source.
			InternalExcitationVoltage = AttributeFactory.CreateEnumAttribute<Double>(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "InternalExcitationVoltage"), new Dictionary<Double, String> { { double.NaN, String.Empty } }, double.NaN);
			InitialVoltage = CreateDoubleAttribute(InstrumentFramework.Units.Volts, -10.0, 10.0, SensorCapabilities.DefaultInitialVoltage, 5, true, new HelpSource(this, "BridgeOffsetVoltage"));
			EnableNullOffset = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "EnableNullOffset"), false);
			MeasureInitialVoltage = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "MeasureInitialVoltage"), false);
			GainAdjustment = CreateDoubleAttribute(InstrumentFramework.Units.None, -10.0, 10.0, SensorCapabilities.DefaultGainAdjustment, 5, true, new HelpSource(this, "GainAdjustment"));
			EnableShuntCalibration = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "EnableShuntCalibration"), false);
			MeasureGainAdjustment = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "MeasureGainAdjustment"), false);
			SupportsShuntCalibration = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "SupportsShuntCalibration"), false);
			this.ShuntCalibrationSelect = AttributeFactory.CreateEnumCoercibleAttribute<ShuntCalibrationSelect>(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "ShuntCalibrationSelect"), new Dictionary<ShuntCalibrationSelect, String>() { { NationalInstruments.InstrumentFramework.AnalogInput.ShuntCalibrationSelect.A, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.A }, { NationalInstruments.InstrumentFramework.AnalogInput.ShuntCalibrationSelect.B, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.B } }, NationalInstruments.InstrumentFramework.AnalogInput.ShuntCalibrationSelect.A);
			this.ShuntCalibrationSource = AttributeFactory.CreateEnumCoercibleAttribute<ShuntCalibrationSource>(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "ShuntCalibrationSource"), new Dictionary<ShuntCalibrationSource, String>() { { NationalInstruments.InstrumentFramework.AnalogInput.ShuntCalibrationSource.Internal, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Internal }, { NationalInstruments.InstrumentFramework.AnalogInput.ShuntCalibrationSource.External, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.External } }, NationalInstruments.InstrumentFramework.AnalogInput.ShuntCalibrationSource.Internal);
			// The external resistance may take any value, since its bounds are negative and
			// positive infinity. It must be created before the internal resistance attribute,
			// because that attribute's label is formatted with this attribute's ValueFormatter.
			ExternalShuntCalibrationResistance = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "ExternalShuntCalibrationResistance"), UnitsFactory.CreateMetricUnits(InstrumentFramework.Units.Ohms), Double.NegativeInfinity, Double.PositiveInfinity, SensorCapabilities.DefaultShuntCalibrationResistance);
			// The only initial choice is the default resistance, shown with ohm units through the
			// external attribute's formatter. UpdateShuntCalibrationResistanceAttribute later
			// supplies the supported list.
			InternalShuntCalibrationResistance = AttributeFactory.CreateEnumCoercibleAttribute<Double>(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "InternalShuntCalibrationResistance"), new Dictionary<Double, String>() { { SensorCapabilities.DefaultShuntCalibrationResistance, ((IMeasurementValueFormatter)ExternalShuntCalibrationResistance.ValueFormatter).FormatValueWithUnit(SensorCapabilities.DefaultShuntCalibrationResistance, new ValuePresenterArgs(null, CultureInfo.CurrentUICulture)) } }, SensorCapabilities.DefaultShuntCalibrationResistance);
			this.ShuntElementLocation = AttributeFactory.CreateEnumCoercibleAttribute<ShuntElementLocation>(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, new HelpSource(this, "ShuntElementLocation"), new Dictionary<ShuntElementLocation, String>() { { NationalInstruments.InstrumentFramework.AnalogInput.ShuntElementLocation.R1, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.R1 }, { NationalInstruments.InstrumentFramework.AnalogInput.ShuntElementLocation.R2, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.R2 }, { NationalInstruments.InstrumentFramework.AnalogInput.ShuntElementLocation.R3, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.R3 }, { NationalInstruments.InstrumentFramework.AnalogInput.ShuntElementLocation.R4, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.R4 } }, NationalInstruments.InstrumentFramework.AnalogInput.ShuntElementLocation.R3);
		}

		/// <summary>
		/// Copy constructor: each attribute is taken from the source through Duplicate instead of
		/// assigning the same reference. ExcitationVoltage is not carried over, so it stays 0 until
		/// UpdateSensor sets it.
		/// </summary>
		protected SensorConfiguration(SensorConfiguration clone)
			: base(clone)
		{
			this.BridgeConfiguration = clone.BridgeConfiguration.Duplicate();
			this.ExcitationSource = clone.ExcitationSource.Duplicate();
			ExternalExcitationVoltage = clone.ExternalExcitationVoltage.Duplicate();
			InternalExcitationVoltage = clone.InternalExcitationVoltage.Duplicate();
			InitialVoltage = clone.InitialVoltage.Duplicate();
			EnableNullOffset = clone.EnableNullOffset.Duplicate();
			MeasureInitialVoltage = clone.MeasureInitialVoltage.Duplicate();
			GainAdjustment = clone.GainAdjustment.Duplicate();
			EnableShuntCalibration = clone.EnableShuntCalibration.Duplicate();
			MeasureGainAdjustment = clone.MeasureGainAdjustment.Duplicate();
			SupportsShuntCalibration = clone.SupportsShuntCalibration.Duplicate();
			this.ShuntCalibrationSelect = clone.ShuntCalibrationSelect.Duplicate();
			this.ShuntCalibrationSource = clone.ShuntCalibrationSource.Duplicate();
			ExternalShuntCalibrationResistance = clone.ExternalShuntCalibrationResistance.Duplicate();
			InternalShuntCalibrationResistance = clone.InternalShuntCalibrationResistance.Duplicate();
			this.ShuntElementLocation = clone.ShuntElementLocation.Duplicate();
		}

		/// <summary>
		/// Bridge arrangement; UpdateBridgeConfigurationAttribute limits its choices to those
		/// supported for the channel source.
		/// </summary>
		public IEnumAttribute<BridgeConfiguration> BridgeConfiguration
		{
			get; protected set;
		}

		public IEnumAttribute<ExcitationSource> ExcitationSource
		{
			get; protected set;
		}

		/// <summary>
		/// Enumerated internal voltages, keyed by the numeric voltage. This value is used only when
		/// ExcitationSource is Internal or None; see UpdateSensor.
		/// </summary>
		public IEnumAttribute<Double> InternalExcitationVoltage
		{
			get; protected set;
		}

		/// <summary>
		/// Free-entry voltage for External excitation, limited to 0 through 100 V.
		/// </summary>
		public IDoubleAttribute ExternalExcitationVoltage
		{
			get; protected set;
		}

		/// <summary>
		/// Null-offset value. It applies when EnableNullOffset is true and is overwritten by a
		/// null-offset measurement.
		/// </summary>
		public IDoubleAttribute InitialVoltage
		{
			get; protected set;
		}

		public IBooleanAttribute EnableNullOffset
		{
			get; protected set;
		}

		/// <summary>
		/// One-shot request flag: PerformCalibrationUpdates clears it before running the
		/// null-offset measurement, whether or not the measurement succeeds.
		/// </summary>
		public IBooleanAttribute MeasureInitialVoltage
		{
			get; protected set;
		}

		public IBooleanAttribute EnableShuntCalibration
		{
			get; protected set;
		}

		/// <summary>
		/// Shunt-calibration gain result; it applies when EnableShuntCalibration is true.
		/// </summary>
		public IDoubleAttribute GainAdjustment
		{
			get; protected set;
		}

		public IEnumAttribute<ShuntCalibrationSelect> ShuntCalibrationSelect
		{
			get; protected set;
		}

		public IEnumAttribute<ShuntCalibrationSource> ShuntCalibrationSource
		{
			get; protected set;
		}

		public IEnumAttribute<Double> InternalShuntCalibrationResistance
		{
			get; protected set;
		}

		public IDoubleAttribute ExternalShuntCalibrationResistance
		{
			get; protected set;
		}

		public IEnumAttribute<ShuntElementLocation> ShuntElementLocation
		{
			get; protected set;
		}

		/// <summary>
		/// One-shot request flag for shunt calibration, cleared in PerformCalibrationUpdates before
		/// the driver call.
		/// </summary>
		public IBooleanAttribute MeasureGainAdjustment
		{
			get; protected set;
		}

		/// <summary>
		/// Effective excitation voltage resolved from the source selection; it is set only in
		/// UpdateSensor.
		/// </summary>
		protected Double ExcitationVoltage
		{
			get; set;
		}

		/// <summary>
		/// Resolves the resistance to pass to shunt calibration. Example: with the source External
		/// and an external value of 100000, it returns 100000; with the source Internal it returns
		/// the selected internal choice and ignores the external value.
		/// </summary>
		protected Double ShuntCalibrationResistance
		{
			get
			{
				return this.ShuntCalibrationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ShuntCalibrationSource.External ? ExternalShuntCalibrationResistance.CurrentValue : InternalShuntCalibrationResistance.CurrentValue;
			}
		}

		/// <summary>
		/// Set from capabilities in ResetSensor and UpdateSensor. It controls whether the shunt
		/// editors appear in the calibration group.
		/// </summary>
		protected IBooleanAttribute SupportsShuntCalibration
		{
			get; set;
		}

		/// <summary>
		/// These three attributes decide which child editors the view-model builders create, so a
		/// change to any of them requires the layout to be rebuilt.
		/// </summary>
		public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
		{
			return new List<IAttribute> { this.ExcitationSource, SupportsShuntCalibration, this.ShuntCalibrationSource };
		}

		/// <summary>
		/// Channel parameters carry the current excitation source, so the driver receives it
		/// together with the basic channel settings.
		/// </summary>
		public override IChannelParameters CreateChannelParameters(String name, Boolean enabled, String source, TerminalConfiguration terminalConfiguration, Coupling coupling)
		{
			return new ChannelParametersWithExcitation(name, enabled, source, terminalConfiguration, coupling, this.ExcitationSource.CurrentValue);
		}

		/// <summary>
		/// Offers all three bridge configurations with FullBridge as the default. The set is
		/// narrowed per source later in UpdateBridgeConfigurationAttribute.
		/// </summary>
		protected static IEnumAttribute<BridgeConfiguration> CreateBridgeConfigurationAttribute(IDeviceCapabilities deviceCapabilities, IHelpSource helpSource)
		{
			var pairs = new Dictionary<BridgeConfiguration, String>()
			{
				{ NationalInstruments.InstrumentFramework.AnalogInput.Bridge.BridgeConfiguration.FullBridge, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.FullBridge },
				{ NationalInstruments.InstrumentFramework.AnalogInput.Bridge.BridgeConfiguration.HalfBridge, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.HalfBridge },
				{ NationalInstruments.InstrumentFramework.AnalogInput.Bridge.BridgeConfiguration.QuarterBridge, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.QuarterBridge },
			};
			return AttributeFactory.CreateEnumAttribute<BridgeConfiguration>(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, helpSource, pairs, NationalInstruments.InstrumentFramework.AnalogInput.Bridge.BridgeConfiguration.FullBridge);
		}

		/// <summary>
		/// Offers Internal, External and None with Internal as the default; ResetSensor replaces
		/// these pairs with the sources supported for the channel.
		/// </summary>
		protected static IEnumAttribute<ExcitationSource> CreateExcitationSourceAttribute(IDeviceCapabilities deviceCapabilities, IHelpSource helpSource)
		{
			var pairs = new Dictionary<ExcitationSource, String>()
			{
				{ NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.Internal, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Internal },
				{ NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.External },
				{ NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.None, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.None },
			};
			return AttributeFactory.CreateEnumAttribute<ExcitationSource>(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, helpSource, pairs, NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.Internal);
		}

		/// <summary>
		/// Builds a coercible double attribute whose formatter shows numberOfDigits significant
		/// digits in the given metric units; minimum and maximum bound the value.
		/// </summary>
		protected static IDoubleAttribute CreateDoubleAttribute(Units units, Double minimum, Double maximum, Double defaultValue, Int32 numberOfDigits, Boolean showTrailingZeros, IHelpSource helpSource)
		{
			var formatter = NumericValueFormatterFactory.CreateDoubleValueFormatter(UnitsFactory.CreateMetricUnits(units), DoubleFormattingMode.SignificantDigits, numberOfDigits, -1, showTrailingZeros);
			return AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UserInterface, helpSource, minimum, maximum, defaultValue, formatter);
		}

		/// <summary>
		/// Sealed so every bridge sensor synchronizes the same common attributes, in this order,
		/// followed by whatever the derived class returns.
		/// </summary>
		protected sealed override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
		{
			var synchronizedAttributeList = new List<IAttribute>()
			{
				this.BridgeConfiguration,
				this.ExcitationSource,
				ExternalExcitationVoltage,
				InternalExcitationVoltage,
				InitialVoltage,
				EnableNullOffset,
				MeasureInitialVoltage,
				EnableShuntCalibration,
				GainAdjustment,
				MeasureGainAdjustment,
				this.ShuntCalibrationSelect,
				this.ShuntCalibrationSource,
                ExternalShuntCalibrationResistance,
				InternalShuntCalibrationResistance,
				this.ShuntElementLocation,
				SupportsShuntCalibration,
			};
			synchronizedAttributeList.AddRange(CollectSynchronizedBridgeSensorAttributes());
			return synchronizedAttributeList;
		}

		/// <summary>
		/// Derived-class editors come first, then one Calibration group appended last. The group is
		/// hidden from table views through ShowInTable.
		/// </summary>
		protected sealed override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
		{
			var viewModelAttributes = CreateBridgeViewModelAttributes(instrument, parent).ToList();
			var calibrationViewModelAttributes = CreateCalibrationViewModelAttributes(instrument, parent);
			calibrationViewModelAttributes.ShowInTable = false;
			viewModelAttributes.Add(calibrationViewModelAttributes);
			return viewModelAttributes;
		}

		/// <summary>
		/// Exchanges ten common attributes in a fixed order, each under its lexicon key; export
		/// selects the direction for every call. The derived class then exchanges its own
		/// attributes.
		/// </summary>
		protected sealed override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, Boolean export)
		{
			lexicon.ExchangeConfiguration(container, lexicon.BridgeConfiguration, this.BridgeConfiguration, export);
			lexicon.ExchangeConfiguration(container, lexicon.ExcitationSource, this.ExcitationSource, export);
			lexicon.ExchangeConfiguration(container, lexicon.ExternalExcitationValue, ExternalExcitationVoltage, export);
			lexicon.ExchangeConfiguration(container, lexicon.InternalExcitationValue, InternalExcitationVoltage, export);
			lexicon.ExchangeConfiguration(container, lexicon.InitialVoltage, InitialVoltage, export);
			lexicon.ExchangeConfiguration(container, lexicon.EnableNullOffsetForCalibration, EnableNullOffset, export);
			lexicon.ExchangeConfiguration(container, lexicon.MeasureInitialVoltageForCalibration, MeasureInitialVoltage, export);
			lexicon.ExchangeConfiguration(container, lexicon.EnableShuntCalibration, EnableShuntCalibration, export);
			lexicon.ExchangeConfiguration(container, lexicon.GainAdjustmentForCalibration, GainAdjustment, export);
			lexicon.ExchangeConfiguration(container, lexicon.MeasureGainAdjustmentForCalibration, MeasureGainAdjustment, export);
			ExchangeBridgeSensorConfiguration(lexicon, container, export);
		}

		/// <summary>
		/// Applies calibration state read from the driver and then runs any requested measurements.
		/// Null offset runs before shunt calibration, and the final step configures the driver with
		/// the adjusted sensor range.
		/// </summary>
		protected void PerformCalibrationUpdates(IDriverOperations driverOperations, ChannelParametersWithExcitation channelParameters, SensorParameters sensorParameters)
		{
			// The enable flags always follow the driver, but the stored values are copied only
			// when enabled, so a disabled value keeps its previous setting.
			EnableNullOffset.CurrentValue = sensorParameters.EnableNullOffset;
			if (EnableNullOffset.CurrentValue)
			{
				InitialVoltage.CurrentValue = sensorParameters.InitialVoltage;
			}
			EnableShuntCalibration.CurrentValue = sensorParameters.EnableShuntCalibration;
			if (EnableShuntCalibration.CurrentValue)
			{
				GainAdjustment.CurrentValue = sensorParameters.GainAdjustment;
			}
			// Before any measurement, the driver range is narrowed to leave a margin inside the
			// maximum range; see ConfigureSensorRangeForCalibration.
			if (MeasureInitialVoltage.CurrentValue || MeasureGainAdjustment.CurrentValue)
			{
				ConfigureSensorRangeForCalibration(driverOperations, channelParameters, sensorParameters);
			}
			if (MeasureInitialVoltage.CurrentValue)
			{
				// The request flag is cleared before the driver call, so a failed measurement is
				// not retried on the next query.
				MeasureInitialVoltage.CurrentValue = false;
				try
				{
					driverOperations.PerformNullOffsetCalibration(channelParameters.Name, out var actualInitialVoltage);
					InitialVoltage.CurrentValue = actualInitialVoltage;
					EnableNullOffset.CurrentValue = true;
				}
				catch (Exception unexpectedException)
				{
					// When the measurement fails, null offset is turned off and the exception is
					// raised again. The shunt step and the final range configuration below are
					// then skipped.
					EnableNullOffset.CurrentValue = false;
					throw unexpectedException;
				}
			}
			if (MeasureGainAdjustment.CurrentValue)
			{
				MeasureGainAdjustment.CurrentValue = false;
				try
				{
					// Uses the resistance resolved by ShuntCalibrationResistance and the selected
					// element location.
					driverOperations.PerformShuntCalibration(channelParameters.Name, sensorParameters.SensorType, this.ShuntCalibrationResistance, this.ShuntElementLocation.CurrentValue, out var actualGainAdjustment);
					GainAdjustment.CurrentValue = actualGainAdjustment;
					EnableShuntCalibration.CurrentValue = true;
				}
				catch (Exception unexpectedException)
				{
					EnableShuntCalibration.CurrentValue = false;
					throw unexpectedException;
				}
			}
			// Runs only when no measurement threw. It sets Minimum and Maximum from the adjusted
			// range and sends them to the driver, replacing any narrowed range set for
			// calibration.
			var adjustedRange = GetAdjustedRange(channelParameters);
			UpdateSensorRange(adjustedRange);
			driverOperations.ConfigureSensorRange(channelParameters, this.Minimum.CurrentValue, this.Maximum.CurrentValue);
		}

		/// <summary>
		/// The capabilities must be the bridge ISensorCapabilities; the cast throws otherwise.
		/// Resets every common attribute to the defaults for the source after the derived reset has
		/// run.
		/// </summary>
		protected override void ResetSensor(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities, String source)
		{
			var bridgeCapabilities = (ISensorCapabilities)sensorCapabilities;
			ResetBridgeSensor(bridgeCapabilities, source);

			var supportedSources = bridgeCapabilities.GetSupportedExcitationSources(source);
			var defaultExcitationSource = bridgeCapabilities.GetDefaultExcitationSource(source);
			var defaultExcitationVoltage = bridgeCapabilities.GetDefaultExcitationVoltage(source);
			var excitationSourcePairs = new Dictionary<ExcitationSource, String>();
			foreach (var supportedSource in supportedSources)
			{
				// Each source label is looked up in the resources by the enum member's name, for
				// example "Internal", using the resource culture.
				var excitationSourceString = NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.ResourceManager.GetString(supportedSource.ToString(), NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Culture);
				excitationSourcePairs.Add(supportedSource, excitationSourceString);
			}
			// Internal voltage choices are rebuilt only when Internal excitation is supported;
			// otherwise the earlier pairs are left in place.
			if (supportedSources.Contains(NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.Internal))
			{
				var internalExcitationVoltages = bridgeCapabilities.GetSupportedExcitationVoltages(source);
				var pairs = new Dictionary<Double, String>();
				foreach (var excitationVoltage in internalExcitationVoltages)
				{
					// Each label uses two decimals followed by the volts string; for example, 2.5
					// becomes "2.50" plus a space and the unit text.
					var enumString = excitationVoltage.ToString("F2") + " " + NationalInstruments.InstrumentFramework.Resources.Strings.V;
					pairs.Add(excitationVoltage, enumString);
				}
				// The default excitation voltage is used both as the selected internal choice here
				// and as the external value below.
				InternalExcitationVoltage.UpdateSupportedEnumValuePairsAndValue(pairs, defaultExcitationVoltage);
			}
			ResetBridgeConfigurationAttribute(bridgeCapabilities, source);
			this.ExcitationSource.UpdateSupportedEnumValuePairsAndValue(excitationSourcePairs, defaultExcitationSource);
			ExternalExcitationVoltage.CurrentValue = defaultExcitationVoltage;
            // Calibration values come from a fresh SensorParameters for the current sensor type
            // rather than from the driver, so a reset discards earlier calibration results.
            var defaultSensorParameters = new SensorParameters(this.SensorType);
            EnableNullOffset.CurrentValue = defaultSensorParameters.EnableNullOffset;
            InitialVoltage.CurrentValue = defaultSensorParameters.InitialVoltage;
            EnableShuntCalibration.CurrentValue = defaultSensorParameters.EnableShuntCalibration;
            GainAdjustment.CurrentValue = defaultSensorParameters.GainAdjustment;
            // Clears both measurement requests so that a reset never starts a calibration
            // measurement.
            MeasureInitialVoltage.CurrentValue = false;
			MeasureGainAdjustment.CurrentValue = false;
			SupportsShuntCalibration.CurrentValue = bridgeCapabilities.SupportsShuntCalibration(source);
			UpdateShuntCalibrationSelectAttribute(bridgeCapabilities, source);
			// This does nothing unless the current shunt source is Internal; see
			// UpdateShuntCalibrationResistanceAttribute.
			UpdateShuntCalibrationResistanceAttribute(bridgeCapabilities, DeviceCapabilities, source);
			UpdateShuntElementLocationAttribute(bridgeCapabilities, source);
		}

		/// <summary>
		/// Recomputes derived state for the channel's current source after the derived update.
		/// Unlike ResetSensor, it keeps the current bridge configuration when that value is still
		/// supported.
		/// </summary>
		protected override void UpdateSensor(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels)
		{
			UpdateBridgeSensor();
			// Any source other than External uses the internal value. Example: with the source
			// None and an internal selection of 5.0, ExcitationVoltage becomes 5.0; with External
			// and an external entry of 10.0, it becomes 10.0.
			this.ExcitationVoltage = (this.ExcitationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External) ? ExternalExcitationVoltage.CurrentValue : InternalExcitationVoltage.CurrentValue;
			var bridgeCapabilities = (ISensorCapabilities)sensorCapabilities;
			SupportsShuntCalibration.CurrentValue = bridgeCapabilities.SupportsShuntCalibration(channelParameters.Source);
			// Passing the current value keeps it when supported; otherwise the capability default
			// is chosen.
			UpdateBridgeConfigurationAttribute(bridgeCapabilities, channelParameters.Source, this.BridgeConfiguration.CurrentValue);
			UpdateShuntCalibrationSourceAttribute(bridgeCapabilities, DeviceCapabilities, channelParameters.Source);
			// The shunt sources are refreshed before the resistance, so the resistance update
			// checks the source value as updated just above.
			UpdateShuntCalibrationResistanceAttribute(bridgeCapabilities, DeviceCapabilities, channelParameters.Source);
		}

		/// <summary>
		/// The driver receives the parameters unchanged; the bridge-specific content travels inside
		/// the parameter objects.
		/// </summary>
		protected override void ConfigureSensor(IDriverOperations driverOperations, IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation)
		{
			driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
		}

		/// <summary>
		/// Reads the configured state from the driver into the attributes. Because
		/// PerformCalibrationUpdates runs last, a query can also start pending calibration
		/// measurements and reconfigure the range.
		/// </summary>
		protected override void QuerySensor(String sensorName, IDriverOperations driverOperations, out IChannelParameters baseChannelParameters, out ISensorParameters baseSensorParameters)
		{
			QueryBridgeSensor(sensorName, driverOperations, out baseChannelParameters, out baseSensorParameters);

			var sensorParameters = (SensorParameters)baseSensorParameters;
			var channelParameters = (ChannelParametersWithExcitation)baseChannelParameters;
			this.BridgeConfiguration.CurrentValue = sensorParameters.BridgeConfiguration;
			this.ExcitationSource.CurrentValue = channelParameters.ExcitationSource;
			// The driver voltage is stored only in the attribute that matches the source. With
			// None, both voltage attributes keep their values.
			if (this.ExcitationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External)
			{
				ExternalExcitationVoltage.CurrentValue = sensorParameters.ExcitationVoltage;
			}
			else if (this.ExcitationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.Internal)
			{
				InternalExcitationVoltage.CurrentValue = sensorParameters.ExcitationVoltage;
			}
			PerformCalibrationUpdates(driverOperations, channelParameters, sensorParameters);
		}

		/// <summary>
		/// Converts to the bridge capabilities type and defers to the derived class for the maximum
		/// range.
		/// </summary>
		protected override IRange GetMaximumRange(NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
		{
			var bridgeCapabilities = (ISensorCapabilities)sensorCapabilities;
			return GetMaximumBridgeRange(bridgeCapabilities, channelParameters);
		}

		/// <summary>
		/// Builds the Calibration group. The null-offset editors always appear, but the shunt
		/// editors appear only when the source supports shunt calibration, and only the resistance
		/// editor that matches the current shunt source is shown.
		/// </summary>
		protected IViewModelAttribute CreateCalibrationViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
		{
			var calibrationGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Calibration, false, false, parent, new HelpSource(this, "CalibrationGroup"));
			var removeInitialVoltage = EnableNullOffset.CreateBooleanViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.RemoveInitialVoltageForCalibration, BooleanControlType.CheckBox);
			var initialVoltage = InitialVoltage.CreateDoubleViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.InitialVoltage, Controls.NumericTextBoxInteractionModes.SingleEditingMode);
			var measureInitialVoltage = MeasureInitialVoltage.CreateBooleanViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.MeasureInitialVoltageForCalibration, BooleanControlType.ContentPresenter);
			// The measurement trigger is kept out of table views, as is the group itself in
			// CreateSensorViewModelAttributes.
			measureInitialVoltage.ShowInTable = false;
			var childrenAttributes = new List<IViewModelAttribute> { removeInitialVoltage, initialVoltage, measureInitialVoltage };
            if (SupportsShuntCalibration.CurrentValue)
            {
                childrenAttributes.Add(EnableShuntCalibration.CreateBooleanViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.EnableGainAdjustmentForCalibration, BooleanControlType.CheckBox));
                childrenAttributes.Add(GainAdjustment.CreateDoubleViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.GainAdjustmentForCalibration, Controls.NumericTextBoxInteractionModes.SingleEditingMode));
                childrenAttributes.Add(this.ShuntCalibrationSelect.CreateEnumViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Select, EnumControlType.ComboBox));
                childrenAttributes.Add(this.ShuntCalibrationSource.CreateEnumViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Source, EnumControlType.ComboBox));

                // External shows a free numeric entry for the resistance, and Internal shows a
                // combo box of supported values; any other source adds no resistance editor.
                if (this.ShuntCalibrationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ShuntCalibrationSource.External)
                {
                    childrenAttributes.Add(ExternalShuntCalibrationResistance.CreateDoubleViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Value, Controls.NumericTextBoxInteractionModes.SingleEditingMode));
                }
                else if (this.ShuntCalibrationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ShuntCalibrationSource.Internal)
                {
                    childrenAttributes.Add(InternalShuntCalibrationResistance.CreateEnumViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Value, EnumControlType.ComboBox));
                }

                childrenAttributes.Add(this.ShuntElementLocation.CreateEnumViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Location, EnumControlType.ComboBox));
                childrenAttributes.Add(MeasureGainAdjustment.CreateBooleanViewModelAttribute(instrument, calibrationGroup, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.PerformShuntCalibration, BooleanControlType.ContentPresenter));
            }
			// Children are assigned once the list is complete; a change to shunt support or shunt
			// source takes effect only when the group is rebuilt.
			calibrationGroup.Children = childrenAttributes;
			return calibrationGroup;
		}

		/// <summary>
		/// Shared helper for derived view models: bridge configuration and excitation source always
		/// appear, followed by the value editor that matches the source. With None, no excitation
		/// value editor is added.
		/// </summary>
		protected List<IViewModelAttribute> CreateCommonBridgeSensorConfigurationViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
		{
			var viewModelAttributes = new List<IViewModelAttribute>
			{
				this.BridgeConfiguration.CreateEnumViewModelAttribute(instrument, parent, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.Configuration, EnumControlType.ComboBox),
				this.ExcitationSource.CreateEnumViewModelAttribute(instrument, parent, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.ExcitationSource, EnumControlType.ComboBox),
			};
			if (this.ExcitationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.External)
			{
				viewModelAttributes.Add(ExternalExcitationVoltage.CreateDoubleViewModelAttribute(instrument, parent, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.ExcitationValue, Controls.NumericTextBoxInteractionModes.SingleEditingMode));
			}
			else if (this.ExcitationSource.CurrentValue == NationalInstruments.InstrumentFramework.AnalogInput.ExcitationSource.Internal)
			{
				viewModelAttributes.Add(InternalExcitationVoltage.CreateEnumViewModelAttribute(instrument, parent, NationalInstruments.InstrumentFramework.AnalogInput.Resources.Strings.ExcitationValue, EnumControlType.ComboBox));
			}
			return viewModelAttributes;
		}

		/// <summary>
		/// Sets a driver range with a 10% margin inside the maximum range, clamped to the sensor's
		/// own limits. Example: a maximum range of -10..10 has a span of 20, giving -8..8; with
		/// sensor limits of -5..5 the result is -5..5.
		/// </summary>
		private void ConfigureSensorRangeForCalibration(IDriverOperations driverOperations, ChannelParametersWithExcitation channelParameters, SensorParameters sensorParameters)
		{
			var range = GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
			// An unbounded maximum range falls back to the sensor's own limits. Double.IsInfinity
			// on the maximum catches both positive and negative infinity.
			var min = Double.IsNegativeInfinity(range.Minimum) ? sensorParameters.Minimum : range.Minimum;
			var max = Double.IsInfinity(range.Maximum) ? sensorParameters.Maximum : range.Maximum;
			var span = max - min;
			var lowerRange = Math.Max(sensorParameters.Minimum, min + span * .1);
			var upperRange = Math.Min(sensorParameters.Maximum, max - span * .1);
			driverOperations.ConfigureSensorRange(channelParameters, lowerRange, upperRange);
		}

		/// <summary>
		/// Keeps the requested value when the capabilities list it for this source; otherwise it
		/// falls back to the source's default configuration.
		/// </summary>
		private void UpdateBridgeConfigurationAttribute(ISensorCapabilities sensorCapabilities, String source, BridgeConfiguration value)
		{
			var supportedValues = sensorCapabilities.GetSupportedBridgeConfigurations(source);
			var effectiveValue = supportedValues.Contains(value) ? value : sensorCapabilities.GetDefaultBridgeConfiguration(source);
			this.BridgeConfiguration.UpdateSupportedValues(supportedValues, Internal.SensorConfiguration.EnumValueInformationFormatter, effectiveValue);
		}

		/// <summary>
		/// Reset path: always selects the default configuration for the source.
		/// </summary>
		private void ResetBridgeConfigurationAttribute(ISensorCapabilities sensorCapabilities, String source)
		{
			UpdateBridgeConfigurationAttribute(sensorCapabilities, source, sensorCapabilities.GetDefaultBridgeConfiguration(source));
		}

		/// <summary>
		/// Only the supported set is replaced here; no explicit value is passed.
		/// </summary>
		private void UpdateShuntCalibrationSelectAttribute(ISensorCapabilities sensorCapabilities, String source)
		{
			var supportedValues = sensorCapabilities.GetSupportedShuntCalibrationSelectValues(source);
			this.ShuntCalibrationSelect.UpdateSupportedValues(supportedValues, Internal.SensorConfiguration.EnumValueInformationFormatter);
		}

		/// <summary>
		/// The supported shunt sources depend on device capabilities and the current sensor
		/// parameters as well as on the channel source.
		/// </summary>
		private void UpdateShuntCalibrationSourceAttribute(ISensorCapabilities sensorCapabilities, IDeviceCapabilities deviceCapabilities, String source)
		{
			var supportedValues = sensorCapabilities.GetSupportedShuntCalibrationSources(deviceCapabilities, source, this.SensorParameters);
			this.ShuntCalibrationSource.UpdateSupportedValues(supportedValues, Internal.SensorConfiguration.EnumValueInformationFormatter);
		}

		/// <summary>
		/// Returns without change unless the shunt source is Internal, so external resistance
		/// entries never alter the internal choice list.
		/// </summary>
		private void UpdateShuntCalibrationResistanceAttribute(ISensorCapabilities sensorCapabilities, IDeviceCapabilities deviceCapabilities, String source)
		{
			if (this.ShuntCalibrationSource.CurrentValue != NationalInstruments.InstrumentFramework.AnalogInput.ShuntCalibrationSource.Internal)
			{
				return;
			}
			var supportedValues = sensorCapabilities.GetSupportedShuntCalibrationResistances(deviceCapabilities, source, this.SensorParameters);
			// Each supported resistance is labelled through the external attribute's formatter, so
			// internal choices are shown with the same ohm formatting in the current UI culture,
			// and every choice is enabled.
			InternalShuntCalibrationResistance.UpdateSupportedValues(supportedValues, (numericVal) => new EnumValueInformation { Enabled = true, ValueAsString = ((IMeasurementValueFormatter)ExternalShuntCalibrationResistance.ValueFormatter).FormatValueWithUnit(numericVal, new ValuePresenterArgs(null, CultureInfo.CurrentUICulture)) });
		}

		/// <summary>
		/// Replaces the element locations offered, for example R1 to R4, with those supported for
		/// the source.
		/// </summary>
		private void UpdateShuntElementLocationAttribute(ISensorCapabilities sensorCapabilities, String source)
		{
			var supportedValues = sensorCapabilities.GetSupportedShuntElementLocations(source);
			this.ShuntElementLocation.UpdateSupportedValues(supportedValues, Internal.SensorConfiguration.EnumValueInformationFormatter);
		}
	}
}
