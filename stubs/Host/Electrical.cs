// Stand-in for the host application's framework (not the real framework): what the electrical
// sensors' configurations use beyond the rest of the stand-in: the boolean control types.
namespace NationalInstruments.InstrumentFramework
{
    public enum BooleanControlType { CheckBox, ToggleSwitch }

    public static class ElectricalAttributeExtensions
    {
        public static IBooleanViewModelAttribute CreateBooleanViewModelAttribute(this IBooleanAttribute attribute, IInstrument instrument, IGroupViewModelAttribute parent, string label, BooleanControlType controlType)
            => new ViewModelAttribute(instrument, attribute, parent, label) { Options = controlType };
    }
}
