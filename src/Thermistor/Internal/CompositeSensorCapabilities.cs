/*
 * Presents several thermistor capability sets as one, answering each query for a channel source.
 * Every query first keeps only the sets whose Sources contain that source. The supported
 * connection type and excitation source queries union the answers of all kept sets. The default
 * excitation, default range and maximum range queries ask only the first kept set. The wrapped
 * list is held by the base composite class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermistor.Internal
{
    internal sealed class CompositeSensorCapabilities : NationalInstruments.InstrumentFramework.AnalogInput.Internal.CompositeSensorCapabilities,
        ISensorCapabilities
    {
        public CompositeSensorCapabilities(IEnumerable<NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
            : base(sensorCapabilitiesList)
        {
        }

        public IEnumerable<ResistanceConnectionType> GetSupportedResistanceConnectionTypes(string source)
        {
            var relevantSets = from sc in SensorCapabilitiesList where sc.Sources.Contains(source) select sc as ISensorCapabilities;
            IEnumerable<ResistanceConnectionType> supportedResistanceConnectionTypeSet = Enumerable.Empty<ResistanceConnectionType>();
            // Union is deferred and drops duplicates, so a connection type offered by two sets
            // appears once; if no set lists the source, the result is an empty sequence.
            foreach (ISensorCapabilities sensorCapabilities in relevantSets)
                supportedResistanceConnectionTypeSet = supportedResistanceConnectionTypeSet.Union(sensorCapabilities.GetSupportedResistanceConnectionTypes(source));
            return supportedResistanceConnectionTypeSet;
        }

        public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source, ThermistorExcitationType currentThermistorExcitationType)
        {
            var relevantSets = from sc in SensorCapabilitiesList where sc.Sources.Contains(source) select sc as ISensorCapabilities;
            IEnumerable<ExcitationSource> supportedExcitationSourceSet = Enumerable.Empty<ExcitationSource>();
            foreach (ISensorCapabilities sensorCapabilities in relevantSets)
                supportedExcitationSourceSet = supportedExcitationSourceSet.Union(sensorCapabilities.GetSupportedExcitationSources(source, currentThermistorExcitationType));
            return supportedExcitationSourceSet;
        }

        public double GetDefaultExcitationValue(string source, ThermistorExcitationType thermistorExcitationType)
        {
            // First throws InvalidOperationException when no set lists the source, so callers must
            // pass a source that some wrapped set supports; the same holds for the two range
            // queries below.
            return (from sc in SensorCapabilitiesList where sc.Sources.Contains(source) select sc as ISensorCapabilities).First().GetDefaultExcitationValue(source, thermistorExcitationType);
        }

        public IRange GetDefaultRange(string source)
        {
            return (from sc in SensorCapabilitiesList where sc.Sources.Contains(source) select sc as ISensorCapabilities).First().GetDefaultRange(source);
        }

        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // The source is taken from the channel parameters rather than passed separately, and
            // the matching set receives all three arguments unchanged.
            return (from sc in SensorCapabilitiesList where sc.Sources.Contains(channelParameters.Source) select sc as ISensorCapabilities).First().GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
        }
    }
}
