/*
 * Extends the bridge composite with the custom-excitation maximum-range query, which is forwarded
 * to the first member whose Sources include channelParameters.Source.
 */
namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Custom.Internal
{
  using Bridge.Internal;
  using System.Collections.Generic;
  using System.Linq;

  internal sealed class CompositeSensorCapabilities : Bridge.Internal.CompositeSensorCapabilities, ISensorCapabilities
  {
    public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList) : base(sensorCapabilitiesList)
    { }

    public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
    {
      // If no member matches, First throws InvalidOperationException; a matched member without the
      // custom interface fails the cast.
      return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source))).GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
    }
  }
}
