// Stands in for the design-system library's text styles.
namespace Autodesk.Weave.Wpf.ElementProperties
{
    public enum TextVariant
    {
        Body,
        SmallNormal,
        Title,
        Heading,
        DescHead,
        TextVariant9,
        TaskDialogMainInstruction
    }
}
