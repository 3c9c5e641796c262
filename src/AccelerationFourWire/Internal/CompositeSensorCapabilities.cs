/*
 * Answers 4-wire acceleration capability queries over a set of per-source capabilities. Each call
 * is forwarded to the first member of SensorCapabilitiesList whose Sources contain the requested
 * source. The match is cast to the 4-wire ISensorCapabilities interface, so any member that can be
 * matched must implement it. List order decides which member wins when two members list the same
 * source.
 */
namespace NationalInstruments.InstrumentFramework.AnalogInput.AccelerationFourWire.Internal
{
  using System.Collections.Generic;
  using System.Linq;

  internal sealed class CompositeSensorCapabilities : AnalogInput.Internal.CompositeSensorCapabilities, ISensorCapabilities
  {
    public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList) : base(sensorCapabilitiesList)
    { }

    public double GetDefaultExcitationVoltage(string source)
    {
      // First throws InvalidOperationException when no member lists the source. The cast throws
      // InvalidCastException if the matched member lacks the 4-wire interface.
      return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultExcitationVoltage(source);
    }
    public ExcitationSource GetDefaultExcitationSource(string source)
    {
      return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultExcitationSource(source);
    }

    public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
    {
      return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedExcitationSources(source);
    }

    public IEnumerable<double> GetSupportedExcitationVoltages(string source)
    {
      return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedExcitationVoltages(source);
    }
    public IEnumerable<Units> GetSupportedSensitivityUnits(string source)
    {
      return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedSensitivityUnits(source);
    }
    public Units GetDefaultSensitivityUnits(string source)
    {
      return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultSensitivityUnits(source);
    }

    public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
    {
      // Unlike the other lookups, the source comes from channelParameters.Source, and all three
      // arguments pass through unchanged.
      return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source))).GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
    }
  }
}
