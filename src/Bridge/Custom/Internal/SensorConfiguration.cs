/*
 * Holds the settings a custom voltage excitation sensor adds to the common bridge ones:
 * excitation-for-scaling, a linear-scale switch, the linear scale's own settings, and a scale type
 * used only for configuration exchange. The protected overrides move these values between the
 * attributes and three outside forms. These are a SensorParameters snapshot sent to the driver
 * with the scale parameters, parameters queried back from the driver by sensor name, and a
 * lexicon-keyed JSON container.
 */
namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Custom.Internal
{
  using Bridge.Internal;
  using Controls;
  using AnalogInput.Internal;
  using Newtonsoft.Json.Linq;
  using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
  using Scale;
  using Scale.Linear.Internal;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Represents the configuration of a custom voltage excitation sensor on a device.
  /// </summary>
  internal sealed class SensorConfiguration : Bridge.Internal.SensorConfiguration, IScalable
  {
    /// <summary>
    /// Owns the linear scale parameters. The IScalable setter and QueryBridgeSensor replace them,
    /// and ConfigureSensor overwrites their Enabled flag.
    /// </summary>
    private readonly ScaleConfiguration linearScaleConfiguration;
    /// <summary>
    /// Mirrors ScaleEnabled only for configuration exchange: Linear when scaling is on, None when
    /// it is off. It starts as Linear.
    /// </summary>
    private readonly IEnumAttribute<ScaleType> activeScaleType;

    public SensorConfiguration(IDeviceCapabilities deviceCapabilities, UIInformation uiInformation) : base(deviceCapabilities, uiInformation)
    {
      // Starts false here; ResetBridgeSensor later sets it from the default sensor parameters.
      ExcitationForScaling = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.ApplyOnBeginOrChange, new HelpSource(this, nameof(ExcitationForScaling)), false);

      linearScaleConfiguration = new ScaleConfiguration(deviceCapabilities);
      ScaleEnabled = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.ApplyOnBeginOrChange, new HelpSource(this, "LinearScaleEnabled"), false);
      activeScaleType = AttributeFactory.CreateEnumAttribute<ScaleType>(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.ApplyOnBeginOrChange, new HelpSource(this, "ActiveScaleType"), new Dictionary<ScaleType, string>
      {
        { ScaleType.None, Strings.None },
        { ScaleType.Linear, Strings.Linear }
      }, ScaleType.Linear);
    }

    /// <summary>
    /// Used only by Duplicate. Each attribute and the scale configuration goes through its own
    /// Duplicate call rather than having its reference copied.
    /// </summary>
    private SensorConfiguration(SensorConfiguration clone) : base(clone)
    {
      ExcitationForScaling = clone.ExcitationForScaling.Duplicate();
      linearScaleConfiguration = clone.linearScaleConfiguration.Duplicate();
      ScaleEnabled = clone.ScaleEnabled.Duplicate();
      activeScaleType = clone.activeScaleType.Duplicate();
    }

    public IBooleanAttribute ExcitationForScaling { get; }

    public IBooleanAttribute ScaleEnabled { get; }

    IScaleParameters IScalable.ScaleParameters
    {
      get
      {
        return linearScaleConfiguration.ScaleParameters;
      }
      set
      {
        linearScaleConfiguration.ScaleParameters = value;
      }
    }

    /// <summary>
    /// Gets the SensorParameters of this class.
    /// </summary>
    protected override ISensorParameters SensorParameters
    {
      get
      {
        // Builds a new snapshot on every get from the current attribute values, so snapshots
        // already taken don't follow later changes. ExcitationVoltage and
        // ShuntCalibrationResistance are passed as they are, without CurrentValue.
        return new SensorParameters(Minimum.CurrentValue, Maximum.CurrentValue, Units.CurrentValue, BridgeConfiguration.CurrentValue, ExcitationVoltage, ExcitationForScaling.CurrentValue, EnableNullOffset.CurrentValue, InitialVoltage.CurrentValue, EnableShuntCalibration.CurrentValue, GainAdjustment.CurrentValue, ShuntCalibrationSelect.CurrentValue, ShuntCalibrationSource.CurrentValue, ShuntCalibrationResistance);
      }
    }

    /// <summary>
    /// Creates a deep copy of the <see cref="NationalInstruments.InstrumentFramework.AnalogInput.Internal.SensorConfiguration"/>.
    /// </summary>
    public override AnalogInput.Internal.SensorConfiguration Duplicate()
    {
      return new SensorConfiguration(this);
    }

    /// <summary>
    /// Creates a linearly scaled range.
    /// </summary>
    public Range<double> CreateScaledRange()
    {
      return ScalingUtility.CreateScaledRange(SensorParameters, linearScaleConfiguration);
    }

    protected override IEnumerable<IAttribute> CollectSynchronizedBridgeSensorAttributes()
    {
      // ExcitationForScaling and ScaleEnabled come first, followed by whatever the scale
      // configuration reports; activeScaleType is not included.
      var synchronizedAttributes = new List<IAttribute> { ExcitationForScaling, ScaleEnabled };
      synchronizedAttributes.AddRange(linearScaleConfiguration.CollectSynchronizedAttributes());
      return synchronizedAttributes;
    }

    protected override IEnumerable<IViewModelAttribute> CreateBridgeViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
    {
      var bridgeGroup = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Strings.Bridge, false, false, parent, new HelpSource(this, "BridgeConfigurationGroup"));
      // The common bridge attributes become the group's children, and the excitation-for-scaling
      // checkbox is appended after them.
      var bridgeViewModelAttributes = this.CreateCommonBridgeSensorConfigurationViewModelAttributes(instrument, bridgeGroup);
      bridgeViewModelAttributes.Add(((IBooleanViewModelAttributeFactory)ExcitationForScaling).CreateBooleanViewModelAttribute(instrument, parent, Strings.ExcitationForScaling, BooleanControlType.CheckBox));
      bridgeGroup.Children = bridgeViewModelAttributes;

      // This group has no parent and holds the enable checkbox followed by the scale
      // configuration's own attributes.
      var linearScaleGroupViewModelAttribute = ViewModelAttributeFactory.CreateGroupViewModelAttribute(Strings.LinearScale, false, false, null, new HelpSource(this, "LinearScaleConfigurationGroup"));

      var linearScaleViewModelAttributes = new List<IViewModelAttribute> { ((IBooleanViewModelAttributeFactory)ScaleEnabled).CreateBooleanViewModelAttribute(instrument, parent, Strings.EnableScale, BooleanControlType.CheckBox) };
      linearScaleViewModelAttributes.AddRange(linearScaleConfiguration.CreateViewModelAttributes(instrument, parent));
      linearScaleGroupViewModelAttribute.Children = linearScaleViewModelAttributes;

      // Disable display of config attributes in Attribute table
      linearScaleGroupViewModelAttribute.ShowInTable = false;

      return new List<IViewModelAttribute> { bridgeGroup, linearScaleGroupViewModelAttribute };
    }

    protected override void ConfigureSensor(IDriverOperations driverOperations, IChannelParameters channelParameters, ISensorParameters sensorParameters, IUpdateInformation updateInformation)
    {
      // Enabled is taken from ScaleEnabled on every configure, replacing whatever
      // QueryBridgeSensor or the IScalable setter stored.
      var scaleParameters = linearScaleConfiguration.ScaleParameters;
      scaleParameters.Enabled = ScaleEnabled.CurrentValue;
      if (scaleParameters.Enabled)
      {
        // The range must be adjusted before the driver call so that the driver receives the
        // adjusted range. With scaling off, the parameters pass unchanged.
        sensorParameters.AdjustRange(linearScaleConfiguration);
      }
      driverOperations.ConfigureSensor(channelParameters, sensorParameters, scaleParameters, updateInformation);
    }

    protected override void QueryBridgeSensor(string sensorName, IDriverOperations driverOperations, out IChannelParameters baseChannelParameters, out ISensorParameters baseSensorParameters)
    {
      driverOperations.QuerySensor(sensorName, SensorType, out baseChannelParameters, out baseSensorParameters, out IScaleParameters scaleParameters);
      // The cast expects the driver to return this sensor type's parameters; any other type throws
      // InvalidCastException.
      var sensorParameters = (SensorParameters)baseSensorParameters;
      ExcitationForScaling.CurrentValue = sensorParameters.UseExcitationForScaling;
      linearScaleConfiguration.ScaleParameters = scaleParameters;
      // ScaleEnabled follows the queried Enabled flag, keeping the checkbox in step with the
      // parameters just stored.
      ScaleEnabled.CurrentValue = scaleParameters.Enabled;
    }

    protected override void ExchangeBridgeSensorConfiguration(ConfigurationLexicon lexicon, JContainer container, bool export)
    {
      lexicon.ExchangeConfiguration(container, lexicon.ExcitationForScaling, ExcitationForScaling, export);
      if (export)
      {
        // On export, the scale type is derived from ScaleEnabled before it is written, so the
        // stored value matches the checkbox.
        if (ScaleEnabled.CurrentValue)
        {
          activeScaleType.CurrentValue = ScaleType.Linear;
        }
        else
        {
          activeScaleType.CurrentValue = ScaleType.None;
        }
        lexicon.ExchangeConfiguration(container, lexicon.ActiveScaleType, activeScaleType, export);
      }
      else
      {
        // On import, the scale type is read first; ScaleEnabled then becomes true only for Linear,
        // and None or any other value disables scaling.
        lexicon.ExchangeConfiguration(container, lexicon.ActiveScaleType, activeScaleType, export);
        ScaleEnabled.CurrentValue = activeScaleType.CurrentValue == ScaleType.Linear;
      }
      // Scale settings are exchanged last, after the enable state is settled.
      linearScaleConfiguration.ExchangeConfiguration(lexicon, container, export);
    }

    protected override void ResetBridgeSensor(Bridge.ISensorCapabilities sensorCapabilities, string source)
    {
      // Excitation-for-scaling takes the default parameters' value, scaling is switched off, and
      // the scale configuration is reset.
      var sensorParameters = SensorCapabilities.DefaultSensorParameters;
      ExcitationForScaling.CurrentValue = sensorParameters.UseExcitationForScaling;

      ScaleEnabled.CurrentValue = false;
      activeScaleType.CurrentValue = ScaleType.None;
      linearScaleConfiguration.Reset();
    }

    protected override void UpdateBridgeSensor()
    {}

    protected override IRange GetMaximumBridgeRange(Bridge.ISensorCapabilities sensorCapabilities, IChannelParameters channelParameters)
    {
      // Passes a fresh SensorParameters snapshot so the range reflects the present attribute
      // values.
      return ((ISensorCapabilities)sensorCapabilities).GetMaximumRange(DeviceCapabilities, channelParameters, SensorParameters);
    }

    /// <summary>
    /// Left empty, so a unit change converts no double attribute here.
    /// </summary>
    protected override void UpdateUnitsForDoubleAttribute(Units previousUnits, Units toUnits, IDoubleAttribute doubleAttribute)
    {}

    /// <summary>
    /// Gets the maximum range adjusted for the null offset and the gain adjustment.
    /// </summary>
    protected override IRange GetAdjustedRange(IChannelParameters channelParameters)
    {
      double initialVoltageRatio = 0.0;

      if (EnableNullOffset.CurrentValue)
      {
        // Gives the initial voltage as a fraction of excitation; the ratio stays 0 with null
        // offset off, leaving only the gain applied. An excitation of 0 makes this double division
        // yield infinity or NaN instead of throwing.
        initialVoltageRatio = InitialVoltage.CurrentValue / ExcitationVoltage;
      }

      var maxRange = GetMaximumRange(GetActiveSensorCapabilities(channelParameters.Source), channelParameters);
      // Example: a ratio of 0.001 / 2.5 = 0.0004, with a maximum range of -0.002 to 0.002 and a
      // gain of 1.5, gives (-0.002 - 0.0004) * 1.5 = -0.0036 and (0.002 - 0.0004) * 1.5 = 0.0024.
      // The units are kept from the maximum range.
      var minimum = (maxRange.Minimum - initialVoltageRatio) * GainAdjustment.CurrentValue;
      var maximum = (maxRange.Maximum - initialVoltageRatio) * GainAdjustment.CurrentValue;

      return RangeFactory.CreateDoubleRange(minimum, maximum, maxRange.Units);
    }
  }
}
