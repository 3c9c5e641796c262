/*
 * Keeps four-wire acceleration sensor settings as attributes and turns them into driver
 * parameters, adding excitation to the same sensitivity-units handling the charge variant uses.
 * ResetSensor fills the excitation-source, voltage and sensitivity-unit choices from the
 * capabilities for the channel's source. UpdateSensor stores the effective excitation voltage in a
 * private property and converts the sensitivity when its units change. The SensorParameters
 * property then snapshots the attributes plus that stored voltage, so the voltage in a snapshot is
 * only as current as the last UpdateSensor call. SensorFactory creates these configurations and
 * wraps capability lists for this sensor type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NationalInstruments.Controls;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.AccelerationFourWire.Internal
{
	using UnitsEnum = Units;

	internal sealed class SensorConfiguration : AnalogInput.Internal.SensorConfiguration
	{
		/// <summary>
		/// Compares the selected units with the units the stored sensitivity is in; UpdateSensor
		/// converts only when this is true.
		/// </summary>
		private bool SensorSensitivityUnitsChanged => !SensorSensitivityUnits.CurrentValue.Equals(PreviousSensorSensitivityUnits.CurrentValue);

		public IDoubleAttribute SensorSensitivity { get; }

		public IEnumAttribute<Units> SensorSensitivityUnits { get; }

		public IEnumAttribute<Units> PreviousSensorSensitivityUnits { get; }

		public IEnumAttribute<ExcitationSource> ExcitationSource { get; }

		/// <summary>
		/// Keyed by voltage: the key is the value written to the attribute, and the string is the
		/// label the combo box shows.
		/// </summary>
		public IEnumAttribute<double> InternalExcitationVoltage { get; }

		public IDoubleAttribute ExternalExcitationVoltage { get; }

		public IBooleanAttribute ExcitationForScaling { get; }

		/// <summary>
		/// Holds the excitation voltage picked by UpdateSensor. It is not synchronized, exchanged
		/// or copied by the clone constructor, so it stays 0 on an instance until UpdateSensor runs
		/// there.
		/// </summary>
		private double ExcitationVoltage { get; set; }

		/// <summary>
		/// ExcitationVoltage here is the value stored by the last UpdateSensor, not a fresh read of
		/// the voltage attributes.
		/// </summary>
		protected override ISensorParameters SensorParameters => new SensorParameters(Minimum.CurrentValue, Maximum.CurrentValue, Units.CurrentValue, SensorSensitivity.CurrentValue, SensorSensitivityUnits.CurrentValue, ExcitationVoltage, ExcitationForScaling.CurrentValue);

		public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation)
			: base(deviceCapabilities, uiInformation)
		{
			SensorParameters defaultSensorParameters = SensorCapabilities.DefaultSensorParameters;
			// Holds a single default unit at construction; ResetSensor replaces it with the units
			// the source's capabilities support.
			Dictionary<Units, string> supportedSensitivityUnits = new Dictionary<Units, string>
			{
				{
					defaultSensorParameters.SensitivityUnits,
					UnitsFactory.CreateSensitivityUnits(defaultSensorParameters.SensitivityUnits, UnitsEnum.Gravity).FormattedUnits
				}
			};
			SensorSensitivity = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.HardwareSpecific, new HelpSource("AnalogInput.AccelerationFourWire.SensorSensitivity"), UnitsFactory.CreateSensitivityUnits(defaultSensorParameters.SensitivityUnits, UnitsEnum.Gravity), double.NegativeInfinity, double.PositiveInfinity, double.PositiveInfinity);
			SensorSensitivityUnits = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.HardwareSpecific, new HelpSource("AnalogInput.AccelerationFourWire.SensorSensitivityUnits"), supportedSensitivityUnits, defaultSensorParameters.SensitivityUnits);
			PreviousSensorSensitivityUnits = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.HardwareSpecific, new HelpSource("AnalogInput.AccelerationFourWire.PreviousSensorSensitivityUnits"), supportedSensitivityUnits, defaultSensorParameters.SensitivityUnits);
			// All three sources are offered at first, with Internal selected; ResetSensor narrows
			// the list to what the source supports.
			ExcitationSource = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.HardwareSpecific, new HelpSource("AnalogInput.AccelerationFourWire.ExcitationSource"), new Dictionary<ExcitationSource, string>
			{
				{
					AnalogInput.ExcitationSource.Internal,
					Strings.Internal
				},
				{
					AnalogInput.ExcitationSource.External,
					Strings.External
				},
				{
					AnalogInput.ExcitationSource.None,
					Strings.None
				}
			}, AnalogInput.ExcitationSource.Internal);
			ExternalExcitationVoltage = AttributeFactory.CreateDoubleCoercibleAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.HardwareSpecific, new HelpSource("AnalogInput.AccelerationFourWire.ExternalExcitationVoltage"), UnitsFactory.CreateMetricUnits(UnitsEnum.Volts), double.NegativeInfinity, double.PositiveInfinity, defaultSensorParameters.ExcitationVoltage);
			// Starts with one NaN entry and an empty label. ResetSensor replaces it only if the
			// capabilities support Internal excitation. Otherwise it stays NaN, and UpdateSensor
			// copies that NaN into ExcitationVoltage whenever the source is not External,
			// including None.
			InternalExcitationVoltage = AttributeFactory.CreateEnumAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.HardwareSpecific, new HelpSource("AnalogInput.AccelerationFourWire.InternalExcitationVoltage"), new Dictionary<double, string>
			{
				{
					double.NaN,
					string.Empty
				}
			}, double.NaN);
			ExcitationForScaling = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.HardwareSpecific, new HelpSource("AnalogInput.AccelerationFourWire.ExcitationForScaling"), defaultSensorParameters.UseExcitationForScaling);
		}

		/// <summary>
		/// Every attribute is duplicated. An attribute added later must be added here, or its
		/// get-only property stays null in the copy.
		/// </summary>
		private SensorConfiguration(SensorConfiguration clone)
			: base(clone)
		{
			SensorSensitivity = clone.SensorSensitivity.Duplicate();
			SensorSensitivityUnits = clone.SensorSensitivityUnits.Duplicate();
			PreviousSensorSensitivityUnits = clone.PreviousSensorSensitivityUnits.Duplicate();
			ExcitationSource = clone.ExcitationSource.Duplicate();
			ExternalExcitationVoltage = clone.ExternalExcitationVoltage.Duplicate();
			InternalExcitationVoltage = clone.InternalExcitationVoltage.Duplicate();
			ExcitationForScaling = clone.ExcitationForScaling.Duplicate();
		}

		/// <summary>
		/// Changing ExcitationSource swaps which voltage control CreateSensorViewModelAttributes
		/// adds, so the layout has to be rebuilt.
		/// </summary>
		public override IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
		{
			return new List<IAttribute>
			{
				ExcitationSource
			};
		}

		public override IChannelParameters CreateChannelParameters(string name, bool enabled, string source, TerminalConfiguration terminalConfiguration, Coupling coupling)
		{
			// The channel carries the current excitation source; QuerySensor reads it back by
			// casting to ChannelParametersWithExcitation.
			return new ChannelParametersWithExcitation(name, enabled, source, terminalConfiguration, coupling, ExcitationSource.CurrentValue);
		}

		public override AnalogInput.Internal.SensorConfiguration Duplicate()
		{
			return new SensorConfiguration(this);
		}

		protected override IEnumerable<IAttribute> CollectSynchronizedSensorAttributes()
		{
			// Lists all seven attributes, including the hidden PreviousSensorSensitivityUnits.
			// ExcitationVoltage is a plain property and is not among them.
			return new List<IAttribute>
			{
				SensorSensitivity,
				SensorSensitivityUnits,
				PreviousSensorSensitivityUnits,
				ExcitationSource,
				ExternalExcitationVoltage,
				InternalExcitationVoltage,
				ExcitationForScaling
			};
		}

		protected override IEnumerable<IViewModelAttribute> CreateSensorViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
		{
			// Controls appear in this order: source, voltage, sensitivity, units, scaling flag.
			// External shows a numeric box, Internal shows a combo of the listed voltages, and
			// None shows no voltage control.
			List<IViewModelAttribute> list = new List<IViewModelAttribute>();
			list.Add(ExcitationSource.CreateEnumViewModelAttribute(instrument, parent, Strings.ExcitationSource, EnumControlType.ComboBox));
			if (ExcitationSource.CurrentValue == AnalogInput.ExcitationSource.External)
			{
				list.Add(ExternalExcitationVoltage.CreateDoubleViewModelAttribute(instrument, parent, Strings.ExcitationValue, NumericTextBoxInteractionModes.DecimalMaskedEdit));
			}
			else if (ExcitationSource.CurrentValue == AnalogInput.ExcitationSource.Internal)
			{
				list.Add(InternalExcitationVoltage.CreateEnumViewModelAttribute(instrument, parent, Strings.ExcitationValue, EnumControlType.ComboBox));
			}
			list.Add(SensorSensitivity.CreateDoubleViewModelAttribute(instrument, parent, Strings.Sensitivity, NumericTextBoxInteractionModes.DecimalMaskedEdit));
			list.Add(SensorSensitivityUnits.CreateEnumViewModelAttribute(instrument, parent, Strings.SensitivityUnits, EnumControlType.ComboBox));
			list.Add(ExcitationForScaling.CreateBooleanViewModelAttribute(instrument, parent, Strings.ExcitationForScaling, BooleanControlType.CheckBox));
			return list;
		}

		protected override void ConfigureSensor(IDriverOperations driverOperations, IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation)
		{
			driverOperations.ConfigureSensor(channelParameters, sensorParameters, updateInformation);
		}

		protected override void QuerySensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters baseChannelParameters, out ISensorParameters baseSensorParameters)
		{
			driverOperations.QuerySensor(sensorName, SensorType, out baseChannelParameters, out baseSensorParameters);
			// Both casts assume the driver returns the four-wire parameter types for SensorType;
			// otherwise InvalidCastException is thrown.
			SensorParameters sensorParameters = (SensorParameters)baseSensorParameters;
			ChannelParametersWithExcitation channelParameters = (ChannelParametersWithExcitation)baseChannelParameters;
			SensorSensitivity.CurrentValue = sensorParameters.Sensitivity;
			// The queried units are assigned without converting the sensitivity value, because the
			// queried value is already in those units. PreviousSensorSensitivityUnits follows, so
			// the next UpdateSensor does not see a units change.
			SensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
			PreviousSensorSensitivityUnits.CurrentValue = sensorParameters.SensitivityUnits;
			ExcitationForScaling.CurrentValue = sensorParameters.UseExcitationForScaling;
			// The source is set first because it decides which voltage attribute receives the
			// queried voltage. With None, the queried voltage is not stored anywhere.
			ExcitationSource.CurrentValue = channelParameters.ExcitationSource;
			if (ExcitationSource.CurrentValue == AnalogInput.ExcitationSource.External)
			{
				ExternalExcitationVoltage.CurrentValue = sensorParameters.ExcitationVoltage;
			}
			else if (ExcitationSource.CurrentValue == AnalogInput.ExcitationSource.Internal)
			{
				InternalExcitationVoltage.CurrentValue = sensorParameters.ExcitationVoltage;
			}
		}

		protected override void ExchangeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
		{
			// Both voltage attributes are exchanged whatever source is selected, so the unselected
			// one is saved and loaded too. Previous units are not exchanged; on import they are
			// aligned to the imported units, so the imported sensitivity is not converted again.
			lexicon.ExchangeConfiguration(container, lexicon.SensorSensitivity, SensorSensitivity, export);
			lexicon.ExchangeConfiguration(container, lexicon.SensorSensitivityUnits, SensorSensitivityUnits, export);
			lexicon.ExchangeConfiguration(container, lexicon.ExcitationSource, ExcitationSource, export);
			lexicon.ExchangeConfiguration(container, lexicon.ExternalExcitationValue, ExternalExcitationVoltage, export);
			lexicon.ExchangeConfiguration(container, lexicon.InternalExcitationValue, InternalExcitationVoltage, export);
			lexicon.ExchangeConfiguration(container, lexicon.ExcitationForScaling, ExcitationForScaling, export);
			if (!export)
			{
				PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
			}
		}

		protected override void ResetSensor(AnalogInput.ISensorCapabilities sensorCapabilities, string source)
		{
			SensorParameters defaultSensorParameters = SensorCapabilities.DefaultSensorParameters;
			ISensorCapabilities fourWireSensorCapabilities = (ISensorCapabilities)sensorCapabilities;
			// All choices and defaults come from the capabilities for this source; the cast
			// requires the four-wire ISensorCapabilities.
			IEnumerable<Units> supportedSensitivityUnits = fourWireSensorCapabilities.GetSupportedSensitivityUnits(source);
			IEnumerable<ExcitationSource> supportedExcitationSources = fourWireSensorCapabilities.GetSupportedExcitationSources(source);
			Units defaultSensitivityUnits = fourWireSensorCapabilities.GetDefaultSensitivityUnits(source);
			ExcitationSource defaultExcitationSource = fourWireSensorCapabilities.GetDefaultExcitationSource(source);
			double defaultExcitationVoltage = fourWireSensorCapabilities.GetDefaultExcitationVoltage(source);
			Dictionary<ExcitationSource, string> excitationSourcesEnumDictionary = new Dictionary<ExcitationSource, string>();
			foreach (ExcitationSource excitationSource in supportedExcitationSources)
			{
				// The label is the resource string named after the enum value, and
				// ResourceManager.GetString returns null when no such resource exists. A source
				// listed twice would make Dictionary.Add throw.
				string enumDisplayValue = Strings.ResourceManager.GetString(excitationSource.ToString(), Strings.Culture);
				excitationSourcesEnumDictionary.Add(excitationSource, enumDisplayValue);
			}
			// Voltage choices are refreshed only when Internal is supported; otherwise
			// InternalExcitationVoltage keeps its earlier choices and value.
			if (supportedExcitationSources.Contains(AnalogInput.ExcitationSource.Internal))
			{
				IEnumerable<double> supportedExcitationVoltages = fourWireSensorCapabilities.GetSupportedExcitationVoltages(source);
				Dictionary<double, string> supportedExcitationVoltagesEnumDictionary = new Dictionary<double, string>();
				foreach (double excitationVoltage in supportedExcitationVoltages)
				{
					// Formatted with two decimals in the current culture; for example, 10 becomes
					// "10.00" followed by a space and the V resource string.
					string enumDisplayValue = excitationVoltage.ToString("F2") + " " + NationalInstruments.InstrumentFramework.Resources.Strings.V;
					supportedExcitationVoltagesEnumDictionary.Add(excitationVoltage, enumDisplayValue);
				}
				// Selects the first listed voltage, not defaultExcitationVoltage, which only seeds
				// the external voltage below. First throws if the list is empty.
				InternalExcitationVoltage.UpdateSupportedEnumValuePairsAndValue(supportedExcitationVoltagesEnumDictionary, supportedExcitationVoltages.First());
			}
			Dictionary<Units, string> sensitivityUnitsEnumDictionary = new Dictionary<Units, string>();
			foreach (Units units in supportedSensitivityUnits)
			{
				IUnits sensitivityUnits = UnitsFactory.CreateSensitivityUnits(units, UnitsEnum.Gravity);
				sensitivityUnitsEnumDictionary.Add(units, sensitivityUnits.FormattedUnits);
			}
			// The value goes back to the default of 100 while both unit attributes take the
			// capabilities' default units. Because the two unit attributes match, the next
			// UpdateSensor keeps the number 100 as it is, whatever unit the capabilities make the
			// default.
			SensorSensitivity.CurrentValue = defaultSensorParameters.Sensitivity;
			ExcitationSource.UpdateSupportedEnumValuePairsAndValue(excitationSourcesEnumDictionary, defaultExcitationSource);
			ExternalExcitationVoltage.CurrentValue = defaultExcitationVoltage;
			SensorSensitivityUnits.UpdateSupportedEnumValuePairsAndValue(sensitivityUnitsEnumDictionary, defaultSensitivityUnits);
			PreviousSensorSensitivityUnits.UpdateSupportedEnumValuePairsAndValue(sensitivityUnitsEnumDictionary, defaultSensitivityUnits);
			ExcitationForScaling.CurrentValue = defaultSensorParameters.UseExcitationForScaling;
		}

		protected override void UpdateSensor(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters, IEnumerable<IChannel> activeChannels)
		{
			// For example, with the source External and ExternalExcitationVoltage 5,
			// ExcitationVoltage becomes 5. With Internal or None, it takes the
			// InternalExcitationVoltage value, which may be NaN. This must run before
			// SensorParameters is read for the snapshot to carry the current voltage.
			ExcitationVoltage = ((ExcitationSource.CurrentValue == AnalogInput.ExcitationSource.External) ? ExternalExcitationVoltage.CurrentValue : InternalExcitationVoltage.CurrentValue);
			if (SensorSensitivityUnitsChanged)
			{
				// Conversion uses Previous as the from-units, so Previous is updated only
				// afterwards; a second call then finds no change.
				SensorSensitivity.ConvertSensitivityUnits(UnitsEnum.Gravity, PreviousSensorSensitivityUnits.CurrentValue, SensorSensitivityUnits.CurrentValue, UnitConverterUtility.ConvertAccelerationUnits, false);
				PreviousSensorSensitivityUnits.CurrentValue = SensorSensitivityUnits.CurrentValue;
			}
		}

		protected override IRange GetMaximumRange(AnalogInput.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
		{
			// Uses a fresh snapshot, so the range sees the ExcitationVoltage stored by the latest
			// UpdateSensor.
			return ((ISensorCapabilities)sensorCapabilities).GetMaximumRange(base.DeviceCapabilities, channelParameters, SensorParameters);
		}

		protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
		{
			// The base class picks the attribute and units; this sensor supplies the acceleration
			// converter.
			doubleAttribute.ConvertUnits(previousUnits, toUnits, UnitConverterUtility.ConvertAccelerationUnits);
		}

		protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
		{
			// Nothing is narrowed: the adjusted range equals the maximum range of the capabilities
			// active for the channel's source.
			return GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
		}
	}
	internal sealed class SensorFactory : ISensorFactory
	{
		/// <summary>
		/// Places this sensor in SensorGroup.Iepe with the accelerometer image; SensorType below is
		/// read back from this object's Function property.
		/// </summary>
		private readonly UIInformation uiInformation = new UIInformation(SensorType.AccelerationFourWire, SensorGroup.Iepe, AnalogInput.Resources.Images.Accelerometer_16x16, Strings.AccelerationFourWireSensor, Strings.AccelerationFourWire, false);

		public SensorType SensorType => uiInformation.Function;

		public UIInformation UIInformation => uiInformation;

		public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
		{
			// Each call builds a new configuration bound to this factory's UI information.
			return new SensorConfiguration(deviceCapabilities, UIInformation);
		}

		public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
		{
			return new CompositeSensorCapabilities(sensorCapabilitiesList);
		}
	}
}
