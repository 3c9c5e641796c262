namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Custom
{
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Provides the sensor capabilities for a custom voltage excitation sensors.
  /// </summary>
  public sealed class SensorCapabilities : Bridge.SensorCapabilities, ISensorCapabilities
  {
    /// <summary>
    /// Flag controlling if the excitation is used for scaling instead of relative_to_range
    /// </summary>
    public const bool DefaultExcitationForScaling = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="SensorCapabilities"/> class.
    /// </summary>
    /// <param name="sources">Sources on which the sensor supports its configuration</param>
    /// <param name="units">Engineering units of the bridge</param>
    /// <param name="supportedBridgeConfigurations">Bridge configurations supported by the source</param>
    /// <param name="supportedExcitationSources">Excitation sources supported by the source for given bridge configuration.</param>
    /// <param name="supportedExcitationVoltages">Excitation voltages supported by the source for given bridge configuration.</param>
    /// <param name="supportsShuntCalibration">Flag to tell if the sensor supports shunt calibration</param>
    /// <param name="supportedShuntCalibrationSelectValues">Supported ShuntCalibration select values</param>
    /// <param name="supportedShuntElementLocations">Supported Shunt Element Locations</param>
    public SensorCapabilities(IEnumerable<string> sources, IEnumerable<Units> units, IEnumerable<BridgeConfiguration> supportedBridgeConfigurations, IEnumerable<ExcitationSource> supportedExcitationSources, IEnumerable<double> supportedExcitationVoltages, bool supportsShuntCalibration, IEnumerable<ShuntCalibrationSelect> supportedShuntCalibrationSelectValues, IEnumerable<ShuntElementLocation> supportedShuntElementLocations) : base(sources, units, supportedBridgeConfigurations, supportedExcitationSources, supportedExcitationVoltages, supportsShuntCalibration, supportedShuntCalibrationSelectValues, supportedShuntElementLocations)
    {}

    /// <summary>
    /// Gets the Default SensorParameters.
    /// </summary>
    public static SensorParameters DefaultSensorParameters
    {
      // Built fresh on every read; the internal constructor fills in the custom-sensor defaults,
      // including excitation used for scaling.
      get
      {
        // Each call returns a new instance, so callers may not share or compare default objects by
        // reference.
        return new SensorParameters();
      }
    }

    /// <summary>
    /// Gets the maximum range of the sensor.
    /// </summary>
    /// <param name="deviceCapabilities">Device specific capability information.</param>
    /// <param name="channelParameters">Current channel parameters.</param>
    /// <param name="sensorParameters">Current sensor parameters.</param>
    public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
    {
      // Takes the last range the device reports for this sensor setup, so the ranges are expected
      // in ascending order; an empty list throws InvalidOperationException.
      return ((ISourceCapabilities)deviceCapabilities.CapabilitiesForSource(channelParameters.Source)).RangesForSensor(channelParameters, sensorParameters).Last();
    }
  }
}
