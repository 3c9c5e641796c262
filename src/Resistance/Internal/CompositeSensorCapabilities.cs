/*
 * Answers resistance capability queries over a list of underlying capability objects. Each method
 * finds the first entry in the inherited list whose Sources contains the requested source, casts
 * it to the resistance capabilities interface and forwards the call unchanged. Every method uses
 * this same lookup, so list order decides which entry answers when two entries share a source.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Resistance.Internal
{
    internal sealed class CompositeSensorCapabilities : AnalogInput.Internal.CompositeSensorCapabilities, ISensorCapabilities
    {
        public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
            : base(sensorCapabilitiesList)
        {
        }

        public IEnumerable<ResistanceConnectionType> GetSupportedResistanceConnectionTypes(string source)
        {
            // If no entry lists the source, First throws InvalidOperationException. If the
            // matching entry is not a resistance capabilities object, the cast throws
            // InvalidCastException. Both hold for every method here.
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedResistanceConnectionTypes(source);
        }

        public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedExcitationSources(source);
        }

        public ResistanceConnectionType GetDefaultResistanceConnectionType(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultResistanceConnectionType(source);
        }

        public ExcitationSource GetDefaultExcitationSource(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultExcitationSource(source);
        }
        
        public IEnumerable<double> GetSupportedInternalExcitationValues(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedInternalExcitationValues(source);
        }

        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // The source is read from channelParameters rather than passed on its own, so
            // channelParameters must not be null.
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source))).GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
        }
    }
}
