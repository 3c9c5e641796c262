/*
 * Handles charge-specific maximum-range queries for a composite built from several sensor
 * capabilities objects, passing each query to the member whose sources include the channel's
 * source.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Charge.Internal
{
    internal sealed class CompositeSensorCapabilities : AnalogInput.Internal.CompositeSensorCapabilities, ISensorCapabilities
    {
        #region Constructors

        public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
            : base(sensorCapabilitiesList)
        {
        }

        #endregion

        #region ISensorCapabilities Members

        public IRange GetMaximumRange(IDeviceCapabilities deviceCapabilities, IChannelParameters channelParameters, ISensorParameters sensorParameters)
        {
            // First picks the earliest member that lists the source and throws if none does. The
            // cast assumes that member implements the charge capabilities interface.
            var sensorCapabilitiesForSource = (ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(channelParameters.Source));
            return sensorCapabilitiesForSource.GetMaximumRange(deviceCapabilities, channelParameters, sensorParameters);
        }

    #endregion
}
}
