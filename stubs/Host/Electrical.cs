// Stand-in for the host application's framework (not the real framework): what the electrical
// sensors' configurations use beyond the rest of the stand-in: the boolean control types and the
// enum attributes' update from a list of values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    public enum BooleanControlType { CheckBox, ToggleSwitch }

    public static class ElectricalAttributeExtensions
    {
        /// <summary>Offers the given values, each shown as the formatter tells, and selects the value.</summary>
        public static void UpdateSupportedValues<T>(this IEnumAttribute<T> attribute, IEnumerable<T> values, Func<T, IEnumValueInformation> formatter, T value)
            => attribute.UpdateSupportedEnumValueInformationPairsAndValue(values.ToDictionary(v => v, formatter), value);

        public static IBooleanViewModelAttribute CreateBooleanViewModelAttribute(this IBooleanAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label, BooleanControlType controlType)
            => new ViewModelAttribute(instrument, attribute, parent, label) { Options = controlType };
    }
}
