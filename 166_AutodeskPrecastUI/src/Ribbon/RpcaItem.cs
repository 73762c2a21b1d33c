namespace Autodesk.Precast.UI.Ribbon
{
  using Autodesk.Revit.UI;

  /// <summary>
  /// A ribbon item of the precast tab: the data it is created from and, once added, the ribbon item the host made of it.
  /// </summary>
  public class RpcaItem
  {
    private RibbonItem uiItem;

    public RpcaItem()
    {
    }

    /// <summary>
    /// Raised when the host's ribbon item is set (the item was added to a panel or group).
    /// </summary>
    public event System.EventHandler UIItemSet;

    public RibbonItemData ItemData { get; protected set; }

    public RibbonItem UIItem
    {
      get
      {
        return this.uiItem;
      }

      set
      {
        this.uiItem = value;
        this.UIItemSet?.Invoke(this, System.EventArgs.Empty);
      }
    }

    public string Name
    {
      get
      {
        return this.ItemData?.Name;
      }
    }

    public static implicit operator RibbonItemData(RpcaItem _this)
    {
      return _this.ItemData;
    }
  }
}
