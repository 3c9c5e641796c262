namespace NationalInstruments.InstrumentFramework.AnalogInput.Triggers.Digital.Edge
{
  /// <summary>
  /// Contains digital trigger parameters.
  /// </summary>
  public class TriggerParameters : BaseTriggerParameters
  {
    /// <summary>
    /// Creates an instance of <see cref="TriggerParameters"/> with the given parameters.
    /// </summary>
    /// <param name="source">The trigger source.</param>
    /// <param name="edge">Trigger edge parameter.</param>
    public TriggerParameters(string source, TriggerEdge edge) : base(source)
    {
      // The digital edge parameters add only the edge to the source held by the base class.
      Edge = edge;
    }

    #region Public members
    /// <summary>
    /// Gets or sets the digital edge on which to trigger.
    /// </summary>
    public TriggerEdge Edge { get; set; }
    #endregion
  }
}
