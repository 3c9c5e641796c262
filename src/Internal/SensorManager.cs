using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
    /// <summary>
    /// SensorManager Class
    /// </summary>
    internal sealed class SensorManager
    {
        /// <summary>
        /// Created eagerly when the type is first touched, so the reflection scan below runs once
        /// per application domain and every caller shares the same factory list.
        /// </summary>
        private static readonly SensorManager instance = new SensorManager();

        private readonly IEnumerable<ISensorFactory> sensorFactoryList;

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorManager"/> class.
        /// </summary>
        private SensorManager()
        {
            // The list is built once here and never refreshed; factory types loaded later are not
            // picked up.
            sensorFactoryList = CreateSensorFactoryList();
        }

        /// <summary>
        /// Gets The singleton SensorManager instance
        /// </summary>
        public static SensorManager Instance { get { return instance; } }

        /// <summary>
        /// Create all the sensor configurations for the specified device capabilities.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities.</param>
        /// <returns>Sensor configurations.</returns>
        public IReadOnlyDictionary<SensorType, Internal.SensorConfiguration> CreateSensorConfigurations(IDeviceCapabilities deviceCapabilities)
        {
            Dictionary<SensorType, Internal.SensorConfiguration> sensorConfigurationDictionary = new Dictionary<SensorType, Internal.SensorConfiguration>();

            // Dictionary.Add throws on a duplicate key, so two factories reporting the same
            // SensorType make this method fail rather than silently keep one.
            foreach (ISensorFactory sensorFactory in sensorFactoryList)
            {
                SensorType sensorType = sensorFactory.SensorType;
                // Each call produces fresh configurations, so callers holding an earlier
                // dictionary are not affected by a later call.
                Internal.SensorConfiguration sensorConfiguration = sensorFactory.CreateSensorConfiguration(deviceCapabilities);
                sensorConfigurationDictionary.Add(sensorType, sensorConfiguration);
            }

            return new System.Collections.ObjectModel.ReadOnlyDictionary<SensorType, Internal.SensorConfiguration>(sensorConfigurationDictionary);
        }

        /// <summary>
        /// Create composite sensor capabilities for a specific sensor type out of all supported sensor capabilities.
        /// </summary>
        /// <param name="sensorType">The sensor type.</param>
        /// <param name="sensorCapabilitiesList">List of the sensor capabilities that the composite capabilities will be created of.</param>
        /// <returns>A composite sensor capabilities.</returns>
        public ISensorCapabilities CreateCompositeSensorCapabilitiesForSensorType(SensorType sensorType, IEnumerable<ISensorCapabilities> sensorCapabilitiesList) => sensorFactoryList.First(f => f.SensorType == sensorType).CreateCompositeSensorCapabilities(sensorCapabilitiesList);

        /// <summary>
        /// Gets UI information for a specific sensor type.
        /// </summary>
        /// <param name="sensorType">The sensor type</param>
        /// <returns>UI information for the specified sensor type</returns>
        public UIInformation GetUIInformation(SensorType sensorType) => sensorFactoryList.FirstOrDefault(f => f.SensorType == sensorType).UIInformation;

        /// <summary>
        /// Creates the list of sensor handlers.
        /// </summary>
        /// <returns>Sensor handler list</returns>
        private IEnumerable<ISensorFactory> CreateSensorFactoryList()
        {
            Type sensorFactoryInterface = typeof(ISensorFactory);
            // Only the assembly that declares ISensorFactory is scanned; factories in other
            // assemblies are never found. Interfaces count as abstract and are excluded too.
            IEnumerable<Type> sensorFactoryTypes = sensorFactoryInterface.Assembly.GetTypes().Where(t => !t.IsAbstract && sensorFactoryInterface.IsAssignableFrom(t));

            List<ISensorFactory> sensorFactoryList = new List<ISensorFactory>();
            foreach (Type type in sensorFactoryTypes)
            {
                // Activator.CreateInstance needs a public parameterless constructor; a factory
                // without one throws here and stops the singleton from being built.
                if (Activator.CreateInstance(type) is ISensorFactory sensorHandler)
                {
                    sensorFactoryList.Add(sensorHandler);
                }
            }

            // Order follows GetTypes, which is not guaranteed, so callers should not rely on the
            // order of the factories.
            return sensorFactoryList;
        }
    }

    /// <summary>
    ///     Sensor Configuration UI information.
    /// </summary>
    internal class UIInformation : UIInformation<SensorType>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="UIInformation" /> class.
        /// </summary>
        /// <param name="item">The enum corresponding to the UI information.</param>
        /// <param name="group">The sensor group.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="localizedFunctionLabel">The function label localized for the UI language.</param>
        /// <param name="localizedFunctionName">The group name localized for the UI language.</param>
        /// <param name="isDefault">Whether this is the default function for a sensor group.</param>
        public UIInformation(SensorType item, SensorGroup group, System.Windows.Media.ImageSource icon, string localizedFunctionLabel, string localizedFunctionName, bool isDefault = false)
            : base(item, (int)group, icon, localizedFunctionLabel, localizedFunctionName, isDefault)
        {
            // Kept alongside the base value, which only receives the group cast to int.
            this.SensorGroup = group;
        }

        /// <summary>
        /// Gets the sensor group.
        /// </summary>
        public SensorGroup SensorGroup { get; private set; }
    }
}
