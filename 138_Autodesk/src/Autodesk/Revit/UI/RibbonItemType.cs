/*
 * Kinds of ribbon item; every PushButton records PushButton as its type when constructed.
 */
namespace Autodesk.Revit.UI
{
    public enum RibbonItemType
    {
        PushButton,
        PulldownButton,
        SplitButton,
        ToggleButton,
        RadioButtonGroup,
        ComboBoxMember,
        ComboBox,
        TextBox,
        SplitButtonAsPushButton,
    }
}
