/*
 * Presents several sensor capability objects as one, each property returning the union of the
 * members' values in first-seen order with duplicates removed. An empty member list gives empty
 * results, and the members are re-queried on every read.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
    internal abstract class CompositeSensorCapabilities : ISensorCapabilities
    {
        protected readonly IEnumerable<ISensorCapabilities> SensorCapabilitiesList;

        public CompositeSensorCapabilities(IEnumerable<ISensorCapabilities> sensorCapabilitiesList)
        {
            SensorCapabilitiesList = sensorCapabilitiesList;
        }
        public IEnumerable<string> Sources
        {
            get
            {
                // Starts from a fresh list and unions each member's sources in turn, so duplicates
                // are removed.
                return SensorCapabilitiesList.Aggregate(new List<string>(),
                    (IList<string> current, ISensorCapabilities sensorCapabilities) => current.Union(sensorCapabilities.Sources).ToList());
            }
        }
        public IEnumerable<Units> Units
        {
            get
            {
                return SensorCapabilitiesList.Aggregate(new List<Units>(),
                    (IList<Units> current, ISensorCapabilities sensorCapabilities) => current.Union(sensorCapabilities.Units).ToList());
            }
        }
    }
}
