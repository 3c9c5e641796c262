// Stand-in for the host application's framework (not the real framework): what the IEPE,
// displacement and proximity-probe sensors use and the other stand-in files lack.
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>Where the help for an attribute is found.</summary>
    public interface IHelpSource
    {
        string Key { get; }
    }
}

namespace NationalInstruments.InstrumentFramework.Plugin.Attributes
{
    /// <summary>Exports a serializable element type of a plug-in under that type.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ExportElementAttribute : ExportAttribute
    {
        public ExportElementAttribute(Type elementType) : base(elementType) => ElementType = elementType;
        public Type ElementType { get; }
    }
}
