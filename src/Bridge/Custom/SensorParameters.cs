namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Custom
{
  /// <summary>
  /// Provides additional settings when <see cref="NationalInstruments.InstrumentFramework.AnalogInput.SensorType"/> is <see cref="NationalInstruments.InstrumentFramework.AnalogInput.SensorType.CustomVoltageExcitation"/>.
  /// </summary>
  public class SensorParameters : Bridge.SensorParameters, ISensorParameters
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SensorParameters"/> class.
    /// </summary>
    /// <param name="minimum">Minimum value of physical units.</param>
    /// <param name="maximum">Maximum value of physical units.</param>
    /// <param name="units">Units of the <paramref name="minimum"/> and <paramref name="maximum"/> values.</param>
    /// <param name="bridgeConfiguration">The value of BridgeConfiguration.</param>
    /// <param name="excitationVoltage">The value of ExcitationVoltage.</param>
    /// <param name="useExcitationForScaling">The value of UseExcitationForScaling.</param>
    /// <param name="enableNullOffset">the value of the EnableNullOffset parameter</param>
    /// <param name="initialVoltage">the value of the InitialVoltage parameter</param>
    /// <param name="enableShuntCalibration">Value of EnableShuntCalibration</param>
    /// <param name="gainAdjustment">value of GainAdjustment parameter</param>
    /// <param name="shuntCalibrationSelect">Value of ShuntCalibrationSelect</param>
    /// <param name="shuntCalibrationSource">Value of ShuntCalibrationSource</param>
    /// <param name="shuntCalibrationResistance">Value of ShuntCalibrationResistance</param>
    public SensorParameters(double minimum, double maximum, Units units, BridgeConfiguration bridgeConfiguration, double excitationVoltage, bool useExcitationForScaling, bool enableNullOffset, double initialVoltage, bool enableShuntCalibration, double gainAdjustment, ShuntCalibrationSelect shuntCalibrationSelect, ShuntCalibrationSource shuntCalibrationSource, double shuntCalibrationResistance)
      : base(SensorType.CustomVoltageExcitation, minimum, maximum, units, bridgeConfiguration, excitationVoltage, enableNullOffset, initialVoltage, enableShuntCalibration, gainAdjustment, shuntCalibrationSelect, shuntCalibrationSource, shuntCalibrationResistance)
    {
      // The base constructor stores all bridge settings; only the scaling flag is specific to the
      // custom sensor type.
      UseExcitationForScaling = useExcitationForScaling;
    }

    /// <summary>
    /// Internal so that only default creation inside the assembly can skip the explicit values; the
    /// base fills in the bridge defaults.
    /// </summary>
    internal SensorParameters() : base(SensorType.CustomVoltageExcitation)
    {
      // Defaults to true here, while the four-wire accelerometer defaults to false.
      UseExcitationForScaling = SensorCapabilities.DefaultExcitationForScaling;
    }

    /// <summary>
    /// This is the flag controlling how excitation is used.  If set, values are computed 
    /// voltage values / excitation. Otherwise computed channel values are measured voltage / maximum range.
    /// </summary>
    public bool UseExcitationForScaling { get; private set; }
  }
}
