/*
 * Wraps a Windows ribbon item as a combo box member and forwards Image and GroupName straight to
 * that item; the group name can only be set internally.
 */
namespace Autodesk.Revit.UI
{
  public class ComboBoxMember : RibbonItem
  {
    internal ComboBoxMember(Autodesk.Windows.RibbonItem item, string parentId)
      : base(item, parentId)
    {
      m_ItemType = RibbonItemType.ComboBoxMember;
    }

    public System.Windows.Media.ImageSource Image
    {
      get
      {
        return getRibbonItem().Image;
      }
      set
      {
        getRibbonItem().Image = value;
      }
    }

    public string GroupName
    {
      get
      {
        return getRibbonItem().GroupName;
      }
    }

    internal void setGroupName(string groupName)
    {
      getRibbonItem().GroupName = groupName;
    }
  }
}
