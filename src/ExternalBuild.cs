namespace NationalInstruments.InstrumentFramework.AnalogInput
{
    /// <summary>
    /// The plug-in's version.
    /// </summary>
    internal static class ExternalBuild
    {
        public const string ExtendedVersion = "1.0.0.0";
    }
}
