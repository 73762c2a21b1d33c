using System;
using Autodesk.Revit;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Represents the item data that could be used in Ribbon.
  /// </summary>
  public class RibbonItemData : ItemData
  {

    /// <summary>
    /// Tooltip fields are null until they are set. createComboBoxMember passes them on unchanged.
    /// </summary>
    private String m_longDescription = null;
    private System.Windows.Media.ImageSource m_tooltipImage = null;

    private ContextualHelp m_contextualHelp;

    /// <summary>
    /// Constructor with name.
    /// </summary>
    /// <param name="name">The name of the item.</param>
    protected RibbonItemData(String name) : base(name) { }

    /// <summary>
    /// Long description.
    /// </summary>
    public String LongDescription
    { get { return m_longDescription; } set { m_longDescription = value; } }
    /// <summary>
    /// Tooltip image.
    /// </summary>
    public System.Windows.Media.ImageSource ToolTipImage
    { get { return m_tooltipImage; } set { m_tooltipImage = value; } }

    /// <summary>
    /// Returns the ContextualHelp object for this data.
    /// </summary>
    /// <returns>Contextual help object.</returns>
    public ContextualHelp GetContextualHelp()
    {
      return m_contextualHelp;
    }

    /// <summary>
    /// Sets the ContextualHelp object for this data.
    /// <remarks>This <see cref="ContextualHelp"/> object will be used instead of legacy help URL.</remarks>
    /// </summary>
    /// <param name="contextualHelp">New contextual help object.</param>
    public void SetContextualHelp(ContextualHelp contextualHelp)
    {
      m_contextualHelp = contextualHelp;
    }
  }
}
