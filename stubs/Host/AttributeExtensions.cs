// Stand-in for the host application's framework (not the real framework): what the bridge,
// electrical and temperature sensors use beyond the other stand-in files: boolean view-model
// controls, enum attributes whose supported values are rebuilt from a list, and coercing a double
// attribute into its range.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    public enum BooleanControlType { CheckBox, ContentPresenter, ToggleSwitch }

    public interface IBooleanViewModelAttributeFactory
    {
        IBooleanViewModelAttribute CreateBooleanViewModelAttribute(IInstrument instrument, IGroupViewModelAttribute parent, string label, BooleanControlType controlType);
    }

    public static class AttributeExtensions
    {
        public static IBooleanViewModelAttribute CreateBooleanViewModelAttribute(this IBooleanAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label, BooleanControlType controlType)
            => new ViewModelAttribute(instrument, attribute, parent, label) { Options = controlType };

        /// <summary>Makes the given values the supported ones, each shown as the formatter says; a coercible attribute keeps its value among them.</summary>
        public static void UpdateSupportedValues<T>(this IEnumAttribute<T> attribute, IEnumerable<T> values, Func<T, IEnumValueInformation> formatter)
            => attribute.UpdateSupportedEnumValueInformationPairs(values.Distinct().ToDictionary(v => v, formatter));

        /// <summary>Makes the given values the supported ones and sets the value.</summary>
        public static void UpdateSupportedValues<T>(this IEnumAttribute<T> attribute, IEnumerable<T> values, Func<T, IEnumValueInformation> formatter, T value)
            => attribute.UpdateSupportedEnumValueInformationPairsAndValue(values.Distinct().ToDictionary(v => v, formatter), value);

        /// <summary>Sets the value, brought inside the attribute's range.</summary>
        public static void CoerceAndUpdateValue(this IDoubleAttribute attribute, double value)
            => attribute.CurrentValue = double.IsNaN(value) ? value : Math.Min(Math.Max(value, attribute.Minimum), attribute.Maximum);
    }
}
