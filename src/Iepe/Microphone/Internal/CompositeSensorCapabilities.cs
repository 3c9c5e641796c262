/*
 * Adds microphone bandwidth and maximum-range queries to the IEPE composite. Per-source calls go
 * to the first entry whose Sources lists the source. SensorBandwidth is not tied to a source:
 * reading takes the first entry that is a microphone ISensorCapabilities, and writing pushes the
 * value into every SensorCapabilities entry.
 */
using NationalInstruments.InstrumentFramework.AnalogInput.Internal;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Microphone.Internal
{
    internal sealed class CompositeSensorCapabilities : Iepe.Internal.CompositeSensorCapabilities, ISensorCapabilities
    {
        public CompositeSensorCapabilities(IEnumerable<NationalInstruments.InstrumentFramework.AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
            : base(sensorCapabilitiesList)
        {
        }

        public double SensorBandwidth
        {
            get
            {
                // With an empty list or no matching entry, First throws InvalidOperationException.
                return ((ISensorCapabilities) SensorCapabilitiesList.First(sc => sc is ISensorCapabilities)).SensorBandwidth;
            }

            set
            {
                // Entries of other types are skipped and keep their own value; on an empty list
                // the setter does nothing.
                foreach (var sensorCapabilities in SensorCapabilitiesList.OfType<SensorCapabilities>())
                {
                    sensorCapabilities.SensorBandwidth = value;
                }
            }
        }

        public double GetSensorBandwidth(string source)
        {
            return ((ISensorCapabilities) SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSensorBandwidth(source);
        }

        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            return ((ISensorCapabilities) SensorCapabilitiesList
                .First(sc => sc.Sources.Contains(channelParameters.Source))).GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
        }
    }
}
