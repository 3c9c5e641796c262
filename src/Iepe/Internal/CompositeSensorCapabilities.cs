/*
 * Lets several IEPE capability objects, each covering its own set of source names, be queried as
 * one. Every IEPE method looks in SensorCapabilitiesList, in list order, for the first entry whose
 * Sources contains the requested source. It then forwards the call with the same arguments and
 * returns that entry's answer unchanged. When two entries claim the same source, the earlier entry
 * wins, so list order decides the result.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Internal
{
    internal abstract class CompositeSensorCapabilities : AnalogInput.Internal.CompositeSensorCapabilities, ISensorCapabilities
    {
        protected CompositeSensorCapabilities(IEnumerable<NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities> sensorCapabilitiesList) 
            : base(sensorCapabilitiesList)
        {
        }

        /// <inheritdoc />
        public double GetDefaultIepeExcitationCurrentValue(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters)
        {
            // First throws InvalidOperationException when no entry lists the source. The cast
            // throws InvalidCastException when the matching entry is not an IEPE
            // ISensorCapabilities. Each of the methods below fails in the same two ways.
            return ((ISensorCapabilities) SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(source))).GetDefaultIepeExcitationCurrentValue(deviceCapabilities, source, sensorParameters);
        }

        /// <inheritdoc />
        public double GetMinimumIepeExcitationCurrentValue(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters)
        {
            return ((ISensorCapabilities) SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetMinimumIepeExcitationCurrentValue(deviceCapabilities, source, sensorParameters);
        }

        /// <inheritdoc />
        public double GetMaximumIepeExcitationCurrentValue(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters)
        {
            return ((ISensorCapabilities) SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetMaximumIepeExcitationCurrentValue(deviceCapabilities, source, sensorParameters);
        }

        /// <inheritdoc />
        public IEnumerable<ExcitationSource> GetSupportedIepeExcitationSources(string source)
        {
            return ((ISensorCapabilities) SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedIepeExcitationSources(source);
        }

        /// <inheritdoc />
        public IEnumerable<double> GetSupportedIepeExcitationCurrentValues(string source)
        {
            return ((ISensorCapabilities) SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedIepeExcitationCurrentValues(source);
        }
    }

}
