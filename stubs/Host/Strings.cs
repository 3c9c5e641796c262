// Stand-in for the host application's framework (not the real framework): the host's own texts.
namespace NationalInstruments.InstrumentFramework.Resources
{
    public static class Strings
    {
        public static string AccessoryModelName => "Accessory";
        public static string Appearance => "Appearance";
        public static string Base => "Base";
        public static string Channel => "Channel";
        public static string ChannelsMissingError => "The devices of these channels are missing: {0}.";
        public static string Color => "Color";
        public static string Default => "Default";
        public static string DeviceAvailableButUnsupportedError => "The device is available but does not support the measurement type.";
        public static string DeviceModelName => "Device";
        public static string Documentation => "Documentation";
        public static string FunctionNotValid => "'{0}' is not a valid function of {1}.";
        public static string Input => "Input";
        public static string Name => "Name";
        public static string PlotThickness => "Plot thickness";
        public static string Units => "Units";
        public static string V => "V";
        public static string Value => "Value";
        public static string Vrms => "Vrms";
        public static string MilliVoltsPerGravity => "mV/g";
        public static string MilliVoltsPerNewton => "mV/N";
        public static string MilliVoltsPerPoundForce => "mV/lbf";
        public static string MilliVoltsPerPascal => "mV/Pa";
        public static string MilliVoltsPerMilliMetersPerSecond => "mV/(mm/s)";
        public static string MilliVoltsPerInchesPerSecond => "mV/(in/s)";
        public static string MillivoltPerMil => "mV/mil";
        public static string MillivoltPerMillimeter => "mV/mm";
        public static string MillivoltPerMicron => "mV/µm";
    }
}

namespace NationalInstruments.InstrumentFramework.Document.Resources
{
    public static class Strings
    {
        public static string FileExtensionName => "Task";
    }
}
