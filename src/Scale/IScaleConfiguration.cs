namespace NationalInstruments.InstrumentFramework.AnalogInput.Scale
{
    using System.Collections.Generic;

    /// <summary>
    /// This class is an abstraction of the scale configuration.
    /// </summary>
    public interface IScaleConfiguration : IConfigurationExchange, IConfiguration
    {
        /// <summary>
        /// Gets the scale type.
        /// </summary>
        ScaleType ScaleType { get; }

        /// <summary>
        /// Gets or sets the scale configuration parameters.
        /// </summary>
        IScaleParameters ScaleParameters { get; set; }

        /// <summary>
        /// Collects the synchronized attributes.
        /// </summary>
        /// <remarks>
        /// This version is used when attributes are gathered from other attributes, rather than from viewmodel getter.
        /// </remarks>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Based on current scale configuration, either adjusts the minimum and maximum to defaults that span the
        /// 0 to 1 range or to transformed values by the scale factor and offset.
        /// <para>
        /// Note: this method should be used only when the scale configuration changes from off to on.
        /// If enabling and disabling a scale needs to restore default scale parameters, we can introduce something like
        /// RestoreDefault, but trying to keep this simple, and not risk to interfere with other use cases.
        /// There's no such a use case when the scale active changes when range changes.
        /// This method should also be used only when there is sensor selection.
        /// </para>
        /// </summary>
        /// <param name="minimum">Returns the updated minimum.</param>
        /// <param name="maximum">Returns the updated maximum.</param>
        void UpdateRange(ref double minimum, ref double maximum);
    }
}
