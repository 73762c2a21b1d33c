/*
 * Wraps an Autodesk.Windows.RibbonItem for the Revit UI API and keeps the API name and parent id
 * alongside it. Names are turned into ids of the form prefix%parent%name, which getNameFromId and
 * isCustomControl read back. '%' is rejected in names and item texts. The tooltip properties read
 * the item's tooltip data, change one field, and write it back.
 */
using System;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
  public partial class RibbonItem
  {
    protected RibbonItemType m_ItemType;
    private Autodesk.Windows.RibbonItem m_RibbonItem;
    private string m_name;
    private string m_parentId;

    /// <summary>
    /// Marks ids built by generateId; isCustomControl tests for this prefix.
    /// </summary>
    private static string CustomCtrl_Prefix = "CustomCtrl_";

    internal RibbonItem(Autodesk.Windows.RibbonItem item, string parentId)
    {
      m_RibbonItem = item;
      m_parentId = parentId;

      // The same handler is added to the static ToolTipOpened event once for every item
      // constructed.
      ComponentManager.ToolTipOpened += new EventHandler(Module1.RibbonItemOpenToolTip);
    }

    public string Name
    {
      get
      {
        return m_name;
      }
      internal set
      {
        Module1.ValidateArgument(value, "value");

        if (value.Contains("%"))
          throw new Autodesk.Revit.Exceptions.ArgumentException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonItem.cpp", 178, "Autodesk::Revit::UI::RibbonItem::Name::set"), "% is forbidden for RibbonItem.Name.", "name");

        m_name = value;
        // Building the id needs m_parentId, which the constructor sets. Changing Name replaces the
        // id; for example, parent "P" and name "Go" give "CustomCtrl_%P%Go".
        m_RibbonItem.Id = generateId(m_parentId, value);
      }
    }

    public virtual string ItemText
    {
      get
      {
        return m_RibbonItem.Text;;
      }
      set
      {
        setItemText(value);
      }
    }

    public string ToolTip
    {
      get
      {
        bf.RibbonTooltipData tooltip = bf.RibbonTooltipData.getTooltip(this);
        return tooltip.Content;
      }
      set
      {
        // Reading the stored tooltip first keeps LongDescription and ToolTipImage intact when only
        // the content changes.
        bf.RibbonTooltipData tooltip = bf.RibbonTooltipData.getTooltip(this);
        tooltip.Content = value;
        bf.RibbonTooltipData.setTooltip(this, tooltip);
      }
    }

    public string LongDescription
    {
      get
      {
        bf.RibbonTooltipData tooltip = bf.RibbonTooltipData.getTooltip(this);
        return tooltip.ExpendedContent;
      }
      set
      {
        bf.RibbonTooltipData tooltip = bf.RibbonTooltipData.getTooltip(this);
        tooltip.ExpendedContent = value;
        bf.RibbonTooltipData.setTooltip(this, tooltip);
      }
    }

    public System.Windows.Media.ImageSource ToolTipImage
    {
      get
      {
        bf.RibbonTooltipData tooltip = bf.RibbonTooltipData.getTooltip(this);
        return tooltip.ExpendedImage;
      }
      set
      {
        bf.RibbonTooltipData tooltip = bf.RibbonTooltipData.getTooltip(this);
        tooltip.ExpendedImage = value;
        bf.RibbonTooltipData.setTooltip(this, tooltip);
      }
    }

    public bool Enabled
    {
      get
      {
        return m_RibbonItem.IsEnabled;
      }
      set
      {
        m_RibbonItem.IsEnabled = value;
      }
    }

    public bool Visible
    {
      get
      {
        return m_RibbonItem.IsVisible;
      }
      set
      {
        m_RibbonItem.IsVisible = value;
      }
    }

    public RibbonItemType ItemType
    {
      get
      {
        return m_ItemType;
      }
    }

    public override bool Equals(object obj)
    {
      if (null == obj)
      {
        return false;
      }

      // Instances of different derived types are never equal, even when they wrap the same
      // underlying item. Otherwise equality is that of the wrapped items.
      if (GetType() != obj.GetType())
      {
        return false;
      }

      RibbonItem o = obj as RibbonItem;

      if (null == o)
      {
        return false;
      }

      return this.getRibbonItem().Equals(o.getRibbonItem());
    }

    internal static string generateId(string parentId, string name)
    {
      Module1.ValidateArgument(parentId, "parentId");
      Module1.ValidateArgument(name, "name");

      // It is an extra level for tree view.
      return string.Format("{0}%{1}%{2}", CustomCtrl_Prefix, parentId, name);
    }

    internal static string getNameFromId(string id)
    {
      Module1.ValidateArgument(id, "id");

      if (!isCustomControl(id))
        throw new Autodesk.Revit.Exceptions.ApplicationException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonItem.cpp", 159, "Autodesk::Revit::UI::RibbonItem::getNameFromId"), "This item is not added by user.");

      // Names cannot contain '%', so everything after the last '%' is the name: "CustomCtrl_%P%Go"
      // yields "Go".
      return id.Substring(id.LastIndexOf('%') + 1);
    }

    internal string getId()
    {
      return m_RibbonItem.Id;
    }

    internal static bool isCustomControl(string id)
    {
      // Null or empty ids are not custom. The test checks only the prefix, so any id starting with
      // "CustomCtrl_" counts.
      return (!string.IsNullOrEmpty(id) && id.StartsWith(CustomCtrl_Prefix));
    }

    internal Autodesk.Windows.RibbonItem getRibbonItem()
    {
      return m_RibbonItem;
    }

    internal void setupTooltip(string shortDescription, string longDescription, System.Windows.Media.ImageSource image)
    {
      bf.RibbonTooltipData tooltip = new bf.RibbonTooltipData(shortDescription, longDescription, image);
      // Replaces all tooltip fields at once, unlike the per-field property setters.
      bf.RibbonTooltipData.setTooltip(this, tooltip);
    }

    /// <summary>
    /// ItemText's setter routes through this virtual method, so derived items can change how text
    /// is validated or stored.
    /// </summary>
    protected virtual void setItemText(string text)
    {
      Module1.ValidateArgument(text, "text");

      if (text.Contains("%"))
        throw new Autodesk.Revit.Exceptions.ArgumentException(new Autodesk.Revit.Exceptions.FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonItem.cpp", 197, "Autodesk::Revit::UI::RibbonItem::setItemText"), "% is forbidden for RibbonItem.Text.", "text");

      m_RibbonItem.Text = text;
    }
  }
}
