// Stand-in for the host application's framework (not the real framework): the export of a
// plug-in's serializable element types, which the displacement and proximity-probe sensors use.
using System;
using System.ComponentModel.Composition;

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
