/*
 * Creates the configuration and composite capabilities for the custom voltage excitation sensor,
 * both tied to one UIInformation held by the factory. SensorType is read from that UIInformation's
 * Function, so the type and the UI details cannot drift apart.
 */
namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Custom.Internal
{
  using Bridge.Internal;
  using AnalogInput.Internal;
  using System.Collections.Generic;
  using Resources;

  internal sealed class SensorFactory : ISensorFactory
  {
    /// <summary>
    /// Every configuration this factory creates receives this same UIInformation instance.
    /// </summary>
    private readonly UIInformation uiInformation = new UIInformation(SensorType.CustomVoltageExcitation, SensorGroup.Electrical, Images.CustomVoltage_16x16, Strings.CustomVoltageExcitationSensor, Strings.CustomVoltageExcitation, false);

    /// <summary>
    /// Gets this factory's result <see cref="SensorType"/>.
    /// </summary>
    public SensorType SensorType
    {
      get { return uiInformation.Function; }
    }

    /// <summary>
    /// Gets this factory's result <see cref="UIInformation"/>.
    /// </summary>
    public UIInformation UIInformation
    {
      get { return uiInformation; }
    }

    /// <summary>
    /// Creates <see cref="SensorConfiguration"/>.
    /// </summary>
    public AnalogInput.Internal.SensorConfiguration CreateSensorConfiguration(IDeviceCapabilities deviceCapabilities)
    {
      return new SensorConfiguration(deviceCapabilities, UIInformation);
    }

    /// <summary>
    /// Creates <see cref="CompositeSensorCapabilities"/>.
    /// </summary>
    public AnalogInput.ISensorCapabilities CreateCompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
    {
      // The supplied per-source capabilities are wrapped as given; later lookups pick the first
      // member that lists a source.
      return new CompositeSensorCapabilities(sensorCapabilitiesList);
    }
  }
}
