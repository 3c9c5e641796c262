namespace NationalInstruments.InstrumentFramework.AnalogInput.AccelerationFourWire
{
  /// <summary>
  /// Provides additional settings when <see cref="NationalInstruments.InstrumentFramework.AnalogInput.SensorType"/> is <see cref="NationalInstruments.InstrumentFramework.AnalogInput.SensorType.AccelerationFourWire"/>.
  /// </summary>
  public class SensorParameters : AnalogInput.SensorParameters
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SensorParameters"/> class.
    /// </summary>
    /// <param name="minimum">Minimum value in physical units.</param>
    /// <param name="maximum">Maximum value in physical units.</param>
    /// <param name="units">Units of the <paramref name="minimum"/> and <paramref name="maximum"/> values.</param>
    /// <param name="sensitivity">Sensor's input sensitivity</param>
    /// <param name="sensitivityUnits">The sensitivity units of the sensor. Used to convert sensor reading values to read engineering units</param>
    /// <param name="excitationVoltage">The sensor's excitation voltage</param>
    /// <param name="useExcitationForScaling">The value of ExcitationForScaling.</param>
    public SensorParameters(double minimum, double maximum, Units units, double sensitivity, Units sensitivityUnits, double excitationVoltage, bool useExcitationForScaling) : base(SensorType.AccelerationFourWire, minimum, maximum, units)
    {
      // Explicit values are stored as given, with no range check against the capabilities.
      Sensitivity = sensitivity;
      SensitivityUnits = sensitivityUnits;
      ExcitationVoltage = excitationVoltage;
      UseExcitationForScaling = useExcitationForScaling;
    }

    /// <summary>
    /// The defaults are sensitivity 100 in mV/g, 2.5 V excitation and excitation not used for
    /// scaling.
    /// </summary>
    internal SensorParameters() : base(SensorType.AccelerationFourWire)
    {
      Sensitivity = SensorCapabilities.DefaultSensorSensitivity;
      // The default unit is fixed at mV/g and is not taken from the capability's first sensitivity
      // unit.
      SensitivityUnits = Units.MilliVoltsPerGravity;
      // The default is the external excitation voltage even when the device supports internal
      // excitation.
      ExcitationVoltage = SensorCapabilities.DefaultExternalExcitationVoltage;
      UseExcitationForScaling = SensorCapabilities.DefaultExcitationForScaling;
    }

    /// <summary>
    /// Gets the sensitivity value of the sensor.
    /// </summary>
    public double Sensitivity { get; private set; }

    /// <summary>
    /// Gets the sensitivity units of the sensor. Used to convert sensor reading values to read engineering units.
    /// </summary>
    public Units SensitivityUnits { get; private set; }

    /// <summary>
    /// Gets the external excitation voltage of the sensor.
    /// </summary>
    public double ExcitationVoltage { get; private set; }

    /// <summary>
    /// This is the flag controlling how excitation is used.  If set, values are computed 
    /// voltage values / excitation. Otherwise computed channel values are measured voltage / maximum range.
    /// </summary>
    public bool UseExcitationForScaling { get; private set; }
  }
}
