using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Internal
{
    /// <summary>
    /// Assembles and holds GUI data, handles interaction with UI controls for trigger settings.
    /// </summary>
    internal interface ITriggerSettings : IConfigurationExchange, IDeviceDiscoveryObserver
    {
        /// <summary>
        /// Gets all timing constraints related to the trigger settings
        /// </summary>
        IEnumerable<IAutoManageTimingConstraints> TimingConstraints { get; }

        /// <summary>
        /// Gets the attribute containing the value and UI representation for a specific TriggerType
        /// for the current settings
        /// </summary>
        IEnumAttribute<TriggerType> TriggerType { get; }

        /// <summary>
        /// Gets the current subsection UI string based on the trigger type ie Reference Mode, Start Mode, Pause Mode
        /// </summary>
        string ModeUIString { get; }

        /// <summary>
        /// Has method for testing if there are supported terminals for the trigger type
        /// </summary>
        /// <returns>true if there are any supported terminals</returns>
        bool HasSupportedTerminals();

        /// <summary>
        /// Gets the list of attributes that will change the GUI layout when they change
        /// </summary>
        /// <returns> A collection of attributes that cause a change in the Layout</returns>
        IEnumerable<IAttribute> GetAttributesCausingLayoutChange();

        /// <summary>
        /// Gets a list of all attributes in this settings class capable of participating in
        /// attribute synchronization
        /// </summary>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Creates all view model attributes associated with configuration on the configuration
        /// pane used for updating cached information and communicating with the hardware
        /// </summary>
        /// <param name="instrument">Instrument the view model is created for</param>
        /// <param name="parent">Parent group for attributes</param>
        /// <returns>view model attributes to use on the document view model</returns>
        IEnumerable<IViewModelAttribute> CreateConfigurationPaneViewModelAttributesForDocument(IInstrument instrument, IGroupViewModelAttribute parent);

        /// <summary>
        /// Sets the configuration on the instrument to the specified trigger.
        /// </summary>
        /// <param name="driverOperations">The driver operations. </param>
        /// <param name="enabledChannels">The enabled channels.</param>
        void Configure(IDriverOperations driverOperations, IEnumerable<IChannel> enabledChannels);

        /// <summary>
        /// Queries the specified driver operations.
        /// </summary>
        /// <param name="driverOperations">The driver operations.</param>
        /// <param name="enabledChannels">The enabled channels.</param>
        void Query(IDriverOperations driverOperations, IEnumerable<NationalInstruments.InstrumentFramework.AnalogInput.Internal.Channel> enabledChannels);

        /// <summary>
        /// Gets the settings subsection key for the specified sensor lexicon.
        /// </summary>
        /// <param name="sensorLexicon">The sensor lexicon.</param>
        string GetSettingsSubSectionKey(ConfigurationLexicon sensorLexicon);

        /// <summary>
        /// Enables the trigger settings.
        /// </summary>
        void Enable();
    }
}
