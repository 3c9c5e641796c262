namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Digital.Edge.Reference
{
  /// <summary>
  /// Contains digital edge reference trigger parameters.
  /// </summary>
  public sealed class TriggerParameters : global::NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Digital.Edge.TriggerParameters
  {
    /// <summary>
    /// Creates an instance of <see cref="TriggerParameters"/> with the given parameters.
    /// </summary>
    /// <param name="source">The trigger source.</param>
    /// <param name="edge">Trigger edge parameter.</param>
    /// <param name="pretriggerSamples">The number of samples acquired before the reference trigger occurs.</param>
    public TriggerParameters(string source, TriggerEdge edge, long pretriggerSamples): base(source, edge)
    {
      // Adds the pretrigger count, which only a reference trigger needs since samples are captured
      // before the trigger.
      PretriggerSamples = pretriggerSamples;
    }

    #region Public members
    /// <summary>
    /// Gets or sets the number of samples acquired before the reference trigger occurs.
    /// </summary>
    public long PretriggerSamples { get; set; }
    #endregion
  }
}
