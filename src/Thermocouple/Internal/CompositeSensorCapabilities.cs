/*
 * Answers thermocouple capability queries for a set of sensors by delegation. Each method searches
 * the inherited SensorCapabilitiesList for the first entry whose Sources contains the requested
 * source, then forwards the call to it, cast to the thermocouple ISensorCapabilities. When several
 * entries list a source, the earliest wins. When none does, First throws
 * InvalidOperationException. An entry that lacks the thermocouple interface makes the cast throw
 * InvalidCastException.
 */
#pragma warning disable 419 //Filtering out the cref warning for undefined B# references
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using NationalInstruments.InstrumentFramework.AnalogInput.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermocouple.Internal
{
    internal sealed class CompositeSensorCapabilities : AnalogInput.Internal.CompositeSensorCapabilities, ISensorCapabilities
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Perf tradeoff.")]
        public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
            : base(sensorCapabilitiesList)
        {
        }

        public IEnumerable<CjcSource> GetSupportedCjcSources(string source)
        {
            return ((ISensorCapabilities)this.SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedCjcSources(source);
        }

        public IRange GetDefaultRange(string source)
        {
            return ((ISensorCapabilities)this.SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultRange(source);
        }

        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // The lookup key here is channelParameters.Source rather than a separate source
            // argument.
            return ((ISensorCapabilities)this.SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source))).GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
        }
    }
}
