namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers
{
    using System.Collections.Generic;
    using NationalInstruments.Controls;
    using NationalInstruments.InstrumentFramework.AnalogInput.Scale;

    /// <summary>
    /// This class is an interface of the TriggerConfiguration.
    /// </summary>
    public interface ITriggerConfiguration : IConfigurationExchange
    {
        /// <summary>
        /// Gets the trigger type.
        /// </summary>
        TriggerType TriggerType { get; }

        /// <summary>
        /// Gets or sets the previous source.
        /// </summary>
        string PreviousSource { get; set; }

        /// <summary>
        /// Gets the auto manage timing constraints property.
        /// </summary>
        IAutoManageTimingConstraints AutoManageTimingConstraints { get; }

        /// <summary>
        /// Gets a value that indicates whether the trigger has a source.
        /// </summary>
        bool HasSource { get; }

        /// <summary>
        /// Configures the trigger.
        /// </summary>
        /// <param name="driverOperations">The driver control handle.</param>
        /// <param name="triggerParameters">The trigger parameters.</param>
        void Configure(IDriverOperations driverOperations, ITriggerParameters triggerParameters);

        /// <summary>
        /// Queries the trigger.
        /// </summary>
        /// <param name="driverOperations">The driver control handle.</param>
        /// <param name="triggerParameters">Returns the queried trigger parameters.</param>
        void Query(IDriverOperations driverOperations, out ITriggerParameters triggerParameters);

        /// <summary>
        /// Collects the synchronized attributes.
        /// </summary>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Creates the view model attributes.
        /// </summary>
        /// <param name="instrument">The instrument instance.</param>
        /// <param name="parent">The parent grouping attribute.</param>
        IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent);

        /// <summary>
        /// Gets the supported terminals for the trigger.
        /// </summary>
        /// <param name="deviceCapabilities">The device capabilities instance.</param>
        /// <param name="sources">The selected sources.</param>
        IEnumerable<string> GetSupportedTerminals(IDeviceCapabilities deviceCapabilities, IEnumerable<string> sources);
    }
}
