/*
 * Answers each Bridge-specific capability query by finding the first member of the base-class
 * SensorCapabilitiesList whose Sources contains the requested source, casting it to the Bridge
 * ISensorCapabilities interface and forwarding the same call to it. The list is held by the base
 * composite, and this class adds only the Bridge queries on top of it. If no member lists the
 * source, First throws InvalidOperationException. If the matching member does not implement the
 * Bridge interface, the cast throws InvalidCastException. Create returns a new composite typed as
 * the general AnalogInput interface.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge.Internal
{
    /// <summary>
    /// This class provides a default Bridge-specific implementation of a composite sensor capabilities object.
    /// This can be useful when the CompositeSensorCapabilities object doesn't have anything specific to do, but
    /// doesn't fit within the generic class's constraints.
    /// </summary>
    internal class CompositeSensorCapabilities : AnalogInput.Internal.CompositeSensorCapabilities, ISensorCapabilities
    {
        public CompositeSensorCapabilities(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList) : base(sensorCapabilitiesList)
        {
        }

        public double GetDefaultExcitationVoltage(string source)
        {
            // When two members list the same source, the one earlier in the list always answers,
            // and later ones are never asked. Every method below picks its member in this same
            // way.
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultExcitationVoltage(source);
        }

        public BridgeConfiguration GetDefaultBridgeConfiguration(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultBridgeConfiguration(source);
        }

        public ExcitationSource GetDefaultExcitationSource(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetDefaultExcitationSource(source);
        }

        public IEnumerable<BridgeConfiguration> GetSupportedBridgeConfigurations(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedBridgeConfigurations(source);
        }

        public IEnumerable<ExcitationSource> GetSupportedExcitationSources(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedExcitationSources(source);
        }

        public IEnumerable<double> GetSupportedExcitationVoltages(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedExcitationVoltages(source);
        }

        public bool SupportsShuntCalibration(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).SupportsShuntCalibration(source);
        }

        public IEnumerable<ShuntCalibrationSelect> GetSupportedShuntCalibrationSelectValues(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedShuntCalibrationSelectValues(source);
        }

        public IEnumerable<ShuntElementLocation> GetSupportedShuntElementLocations(string source)
        {
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedShuntElementLocations(source);
        }

        public IEnumerable<double> GetSupportedShuntCalibrationResistances(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters)
        {
            // Only source is used to choose the member. The device capabilities and sensor
            // parameters are passed to it unchanged, so it decides the resistances from them.
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedShuntCalibrationResistances(deviceCapabilities, source, sensorParameters);
        }

        public IEnumerable<ShuntCalibrationSource> GetSupportedShuntCalibrationSources(IDeviceCapabilities deviceCapabilities, string source, ISensorParameters sensorParameters)
        {
            // Shunt calibration sources are chosen the same way, by source alone, with the other
            // two arguments forwarded as given.
            return ((ISensorCapabilities)SensorCapabilitiesList.First(sc => sc.Sources.Contains(source))).GetSupportedShuntCalibrationSources(deviceCapabilities, source, sensorParameters);
        }

        internal static AnalogInput.ISensorCapabilities Create(IEnumerable<AnalogInput.ISensorCapabilities> sensorCapabilitiesList)
        {
            // The result is the Bridge composite, but the caller gets it through the base
            // AnalogInput interface and must cast it back to reach the Bridge queries.
            return new CompositeSensorCapabilities(sensorCapabilitiesList);
        }
    }
}
