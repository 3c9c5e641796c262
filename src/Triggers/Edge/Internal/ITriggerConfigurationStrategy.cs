using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Edge.Internal
{
    /// <summary>
    /// Specifies all methods used to configure an edge trigger.  Used to alter behavior based on device.
    /// </summary>
    public interface ITriggerConfigurationStrategy
    {
        /// <summary>
        /// Collects all synchronized configurations.
        /// </summary>
        /// <returns>Collection of synchronized configurations.</returns>
        IEnumerable<IAttribute> CollectAdditionalSynchronizedAttributes();

        /// <summary>
        /// Creates view model attributes for the user interface.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="parent">The parent of the create view model attributes.</param>
        /// <returns>View models for this trigger type.</returns>
        IEnumerable<IViewModelAttribute> CreateAdditionalViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent);

        /// <summary>
        /// Exchanges the trigger configuration for this strategy.
        /// </summary>
        /// <param name="sensorLexicon">The sensor lexicon.</param>
        /// <param name="container">The container for json exchange.</param>
        /// <param name="export">Indicates whether to export or import.</param>
        void ExchangeConfigurationForAdditionalAttributes(ConfigurationLexicon sensorLexicon, JContainer container, bool export);

        /// <summary>
        /// Updates the configuration based on the current configuration of the device.
        /// </summary>
        /// <param name="triggerParameters">The trigger parameters.</param>
        void UpdateAdditionalAttributesFromDriverConfiguration(ITriggerParameters triggerParameters);

        /// <summary>
        /// Creates the trigger parameters.
        /// </summary>
        /// <param name="triggerConfiguration">The trigger configuration.</param>
        /// <param name="baseTriggerParameters">The base trigger parameters.</param>
        /// <returns>The configured trigger parameters.</returns>
        ITriggerParameters CreateTriggerParameters(ITriggerConfiguration triggerConfiguration, ITriggerParameters baseTriggerParameters);

        /// <summary>
        /// Configures the driver trigger with the specified parameters.
        /// </summary>
        /// <param name="driverOperations">The driver operations.</param>
        /// <param name="triggerParameters">The trigger parameters.</param>
        void ConfigureTriggerWithParameters(IDriverOperations driverOperations, ITriggerParameters triggerParameters);

        /// <summary>
        /// Queries the driver trigger with the specified parameters.
        /// </summary>
        /// <param name="driverOperations">The driver operations.</param>
        /// <param name="triggerParameters">The trigger parameters.</param>
        void QueryTriggerParameters(IDriverOperations driverOperations, out ITriggerParameters triggerParameters);

        /// <summary>
        /// Gets the additional timing constraints for the trigger type.
        /// </summary>
        /// <param name="configuration">The parent object, which may be used to help determine the constraint.</param>
        /// <returns>Returns a auto manage object that represents the timing constraints.</returns>
        IAutoManageTimingConstraints GetTimingConstraints(ITriggerConfiguration configuration);

        /// <summary>
        /// Gets the supported terminals by matching the device properties with the available sources.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities.</param>
        /// <param name="sources">The sources available on the system.</param>
        /// <returns>Returns a collection of supported sources.</returns>
        IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources);
    }
}
