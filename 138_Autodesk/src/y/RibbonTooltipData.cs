/*
 * Mutable holder for tooltip text, expanded text and an image, each property starting from its
 * matching constructor argument.
 */
using System.Windows.Media;

namespace y;

internal class RibbonTooltipData(string content, string expendedConent, ImageSource image)
{
    public string Content { get; set; } = content;

    public string ExpendedContent { get; set; } = expendedConent;

    public ImageSource ExpendedImage { get; set; } = image;
}
