// Stand-in for the host application's framework (not the real framework): what the temperature
// sensors use beyond the rest of the stand-in, the update of an enum attribute's supported values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    public static class EnumAttributeSupportedValuesExtensions
    {
        /// <summary>
        /// Offers the given values, each shown as the formatter says; the current value is kept
        /// when it is among them and becomes the first of them when it is not.
        /// </summary>
        public static void UpdateSupportedValues<T>(this IEnumAttribute<T> attribute, IEnumerable<T> supportedValues, Func<T, IEnumValueInformation> formatter)
        {
            var values = supportedValues.ToList();
            attribute.UpdateSupportedValues(values, formatter, values.Contains(attribute.CurrentValue) || values.Count == 0 ? attribute.CurrentValue : values[0]);
        }

        /// <summary>Offers the given values, each shown as the formatter says, and sets the value.</summary>
        public static void UpdateSupportedValues<T>(this IEnumAttribute<T> attribute, IEnumerable<T> supportedValues, Func<T, IEnumValueInformation> formatter, T value)
        {
            attribute.UpdateSupportedEnumValueInformationPairsAndValue(supportedValues.Distinct().ToDictionary(v => v, formatter), value);
        }
    }
}
