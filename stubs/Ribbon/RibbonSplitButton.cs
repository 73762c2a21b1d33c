// Stand-in for the ribbon library: RibbonSplitButton, a list button whose face runs the current item.
namespace Autodesk.Windows;

public class RibbonSplitButton : RibbonListButton
{
    /// <summary>True when the face runs the current item; false when it only opens the list.</summary>
    public bool IsSplit { get; set; } = true;

    /// <summary>True when the last item used becomes the face.</summary>
    public bool IsSynchronizedWithCurrentItem { get; set; } = true;
}
