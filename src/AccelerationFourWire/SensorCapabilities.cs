namespace NationalInstruments.InstrumentFramework.AnalogInput.AccelerationFourWire
{
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Provides the sensor capabilities for a 4-wire acceleration sensor.
  /// </summary>
  public sealed class SensorCapabilities : AnalogInput.SensorCapabilities, ISensorCapabilities
  {
    /// <summary>
    /// Default sensor sensitivity
    /// </summary>
    public const double DefaultSensorSensitivity = 100;

    /// <summary>
    /// Default external excitation voltage.
    /// </summary>
    public const double DefaultExternalExcitationVoltage = 2.5;

    /// <summary>
    /// Default ExcitationForScaling.
    /// </summary>
    public const bool DefaultExcitationForScaling = false;

    /// <summary>
    /// Stored as given and not copied; a lazy sequence is enumerated again on each use.
    /// </summary>
    private readonly IEnumerable<ExcitationSource> supportedExcitationSources;
    private readonly IEnumerable<double> supportedExcitationVoltages;
    private readonly IEnumerable<Units> supportedSensitivityUnits;

    /// <summary>
    /// Initializes a new instance of the <see cref="SensorCapabilities"/> class.
    /// </summary>
    /// <param name="sources">Sources on which the sensor supports its configuration</param>
    /// <param name="units">Engineering units of the bridge</param>
    /// <param name="excitationSources">The supported excitation sources.</param>
    /// <param name="excitationVoltages">The supported excitation voltages.</param>
    /// <param name="sensitivityUnits">The supported sensitivity units.</param>
    public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units, IEnumerable<ExcitationSource> excitationSources, IEnumerable<double> excitationVoltages, IEnumerable<Units> sensitivityUnits) : base(sources, units)
    {
      supportedExcitationSources = excitationSources;
      supportedExcitationVoltages = excitationVoltages;
      supportedSensitivityUnits = sensitivityUnits;
    }

    /// <summary>
    /// Gets the Default SensorParameters.
    /// </summary>
    public static SensorParameters DefaultSensorParameters
    {
      get
      {
        return new SensorParameters();
      }
    }

    /// <summary>
    /// Gets the default excitation source for the source <paramref name="source"/>.
    /// </summary>
    /// <param name="source">Source for which the data is needed.</param>
    public ExcitationSource GetDefaultExcitationSource(string source)
    {
      // The default source is the first listed, so the order of the list matters; an empty list
      // throws. The source argument is ignored.
      return supportedExcitationSources.First();
    }

    /// <summary>
    /// Gets the default excitation voltage for the source <paramref name="source"/>.
    /// </summary>
    /// <param name="source">Source for which the data is needed.</param>
    public double GetDefaultExcitationVoltage(string source)
    {
      // With Internal supported, the default is the last voltage listed, e.g. 2.5 and 5 gives 5.
      // Otherwise 2.5 V is used.
      if (supportedExcitationSources.Contains(ExcitationSource.Internal))
        return supportedExcitationVoltages.Last();
      else
        return DefaultExternalExcitationVoltage;
    }

    /// <summary>
    /// Get supported excitation sources.
    /// </summary>
    /// <param name="source">Source for which the data is needed.</param>
    public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
    {
      return supportedExcitationSources;
    }

    /// <summary>
    /// Get supported excitation voltages.
    /// </summary>
    /// <param name="source">Source for which the data is needed.</param>
    public IEnumerable<double> GetSupportedExcitationVoltages(string source)
    {
      return supportedExcitationVoltages;
    }

    /// <summary>
    /// Get supported sensitivity units.
    /// </summary>
    /// <param name="source">Source for which the data is needed.</param>
    public IEnumerable<Units> GetSupportedSensitivityUnits(string source)
    {
      // Every per-source getter returns the same lists whatever source is passed.
      return supportedSensitivityUnits;
    }

    /// <summary>
    /// Get default sensitivity unit.
    /// </summary>
    /// <param name="source">Source for which the data is needed.</param>
    public Units GetDefaultSensitivityUnits(string source)
    {
      // The default unit is the first listed, and an empty list throws.
      return supportedSensitivityUnits.First();
    }

    /// <summary>
    /// Gets the maximum range of the sensor.
    /// </summary>
    /// <param name="deviceCapabilities">Device specific capability information.</param>
    /// <param name="channelParameters">Current channel parameters.</param>
    /// <param name="sensorParameters">Current sensor parameters.</param>
    public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
    {
      // Takes the last range the device reports for the setup, so the ranges are expected in
      // ascending order.
      return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters).Last();
    }
  }
}
