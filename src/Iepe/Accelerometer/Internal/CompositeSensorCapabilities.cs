/*
 * Presents several accelerometer capability sets as one, passing each call on to a member of the
 * list. The bandwidth getter reads the first member that implements the accelerometer
 * ISensorCapabilities, and the setter writes the same value to every such member, so after a set
 * they all agree.
 */
using System.Collections.Generic;
using System.Linq;
using Iepe = NationalInstruments.InstrumentFramework.AnalogInput.Iepe;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Iepe.Accelerometer.Internal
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
                return (this.SensorCapabilitiesList.First(sc => sc is ISensorCapabilities) as ISensorCapabilities)
                    .SensorBandwidth;
            }

            set
            {
                foreach (var sensorCapabilities in SensorCapabilitiesList.OfType<ISensorCapabilities>())
                {
                    sensorCapabilities.SensorBandwidth = value;
                }
            }
        }

        public double GetSensorBandwidth(string source)
        {
            // Routes by source: the first member whose Sources contain the given source answers,
            // and First throws if no member lists it.
            return (SensorCapabilitiesList.First(sc => sc.Sources.Contains(source)) as ISensorCapabilities).GetSensorBandwidth(source);
        }

        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters,
            ISensorParameters sensorParameters)
        {
            // Uses the same first-match lookup as GetSensorBandwidth, keyed on the channel's
            // Source.
            return
                (SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source)) as ISensorCapabilities)
                    .GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
        }
    }
}
