using System.Windows.Media;
using Autodesk;
using Autodesk.Windows;

namespace bf
{
  /// <summary>
  /// Represents the tooltip of ribbon that user will see when he puts the cursor on the ribbon.
  /// </summary>
  internal partial class RibbonTooltipData
  {
    /// <summary>
    /// Only holds the three values; no check is made, so any of them may be null.
    /// </summary>
    private string m_content;
    private string m_ExpendedContent;
    private System.Windows.Media.ImageSource m_expendedImage;

    /// <summary>
    /// Construct the RibbonTooltipData with essential data.
    /// </summary>
    /// <param name="content">The content of this ribbon tooltip.</param>
    /// <param name="expendedConent">The expended content of this ribbon tooltip.</param>
    /// <param name="image">The image of this ribbon tooltip.</param>
    public RibbonTooltipData(string content, string expendedConent, System.Windows.Media.ImageSource image)
    {
      m_content = content;
      m_ExpendedContent = expendedConent;
      m_expendedImage = image;
    }

    /// <summary>
    /// Gets or sets the content of this ribbon tooltip.
    /// </summary>
    public string Content
    {
      get { return m_content; }
      set { m_content = value; }
    }

    /// <summary>
    /// Gets or sets the expended content of this ribbon tooltip.
    /// </summary>
    public string ExpendedContent
    {
      get { return m_ExpendedContent; }
      set { m_ExpendedContent = value; }
    }

    /// <summary>
    /// Gets or sets the image of this ribbon tooltip.
    /// </summary>
    public System.Windows.Media.ImageSource ExpendedImage
    {
      get { return m_expendedImage; }
      set { m_expendedImage = value; }
    }
  }
}
