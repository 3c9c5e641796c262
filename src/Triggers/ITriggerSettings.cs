using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers
{
    /// <summary>
    /// Specifies an modifiable collection of settings associated with a trigger.
    /// If the trigger is based on a voltage channel, then this interface can be used as the C# model for the property page UI
    /// (this interface is compatible with UIElementBuilder).
    /// </summary>
    public interface ITriggerSettings : IConfigurationExchange, IDeviceDiscoveryObserver
    {
        // Auto manage timing constraints, e.g. min rate, min value change
        // Typically the implementation will use IAttribute.AddExplicitDependency to provide the
        // timing constraints to the timing manger.
        IEnumerable<IAutoManageTimingConstraints> TimingConstraints { get; }

        /// <summary>
        /// Gets the TriggerType.
        /// </summary>
        IEnumAttribute<TriggerType> TriggerType { get; }

        /// <summary>
        /// Gets a value for what to show in the trigger pane "Mode:" label and the error message.
        /// </summary>
        string ModeUIString { get; }

        /// <summary>
        /// Specifies if any of the supported terminals for this device have been configured.
        /// </summary>
        /// <returns>True if at least one supported terminal has been configured.</returns>
        bool HasSupportedTerminals();

        /// <summary>
        /// Gets a collection of all members of this object that change the entire layout if changed.
        /// </summary>
        /// <returns>Collection of members.</returns>
        IEnumerable<IAttribute> GetAttributesCausingLayoutChange();

        /// <summary>
        /// Collects all synchronized configurations starting with this object and continuing for any
        /// objects that are part of this one.
        /// </summary>
        /// <returns>An enumeration of all of the synchronized configurations in this object.</returns>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Creates a viewmodel for every attribute that can be configured on the document.
        /// </summary>
        /// <param name="instrument">The instrument to be used to create the view model.</param>
        /// <param name="parent">The parent of the views that are created.</param>
        /// <returns>The view model attribute.</returns>
        IEnumerable<IViewModelAttribute> CreateConfigurationPaneViewModelAttributesForDocument(IInstrument instrument, IGroupViewModelAttribute parent = null);

        /// <summary>
        /// Modifies the provided driver operations to represent the state of this object as it currently is
        /// configured.
        /// </summary>
        /// <param name="driverOperations">The driver operations to be configured.</param>
        /// <param name="enabledChannels">Collection of enabled channels.</param>
        void Configure(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels);

        /// <summary>
        /// Updates the state of this object to represent the state of the provided driver
        /// operation object.
        /// </summary>
        /// <param name="driverOperations">The driver operations to be configured.</param>
        /// <param name="enabledChannels">Collection of enabled channels.</param>
        void Query(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels);

        /// <summary>
        /// Specifies if the device supports the specified trigger type.
        /// </summary>
        /// <param name="triggerType">Trigger type to check if supported.</param>
        /// <returns>True if the device supports the specified trigger type.</returns>
        bool HasSupportedSourcesForTriggerType(TriggerType triggerType);

        /// <summary>
        /// Returns the locator string for the specified trigger.
        /// </summary>
        /// <param name="sensorLexicon">Device resource key.</param>
        /// <returns>Locator string for the sensor.</returns>
        string GetSettingsSubSectionKey(ConfigurationLexicon sensorLexicon);

        /// <summary>
        /// Enables this trigger and all associated attributes.
        /// </summary>
        void Enable();
    }
}
