namespace Autodesk.Precast.UI.Ribbon
{
  using System.Collections.Generic;
  using System.Windows.Media;

  using Autodesk.Revit.UI;

  /// <summary>
  /// RPCA pull down button.
  /// </summary>
  public class RpcaPulldownButton : RpcaImageItem, IItemGroup
  {
    /// <summary>
    /// List of items.
    /// </summary>
    protected List<RpcaItem> m_list = new List<RpcaItem>();

    /// <summary>
    /// Gets the pull down button.
    /// </summary>
    public PulldownButton Button
    {
      get
      {
        if (this.UIItem == null)
        {
          return null;
        }

        return this.UIItem as PulldownButton;
      }
    }

    /// <summary>
    /// Gets the count of items.
    /// </summary>
    public int Count
    {
      get
      {
        return this.m_list.Count;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaPulldownButton"/> class.
    /// </summary>
    public RpcaPulldownButton()
    {
      // empty
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaPulldownButton"/> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="title">Title.</param>
    /// <param name="description">Description.</param>
    /// <param name="tooltip">Tool tip.</param>
    /// <param name="largeImage">Large image.</param>
    /// <param name="smallImage">Small image.</param>
    /// <param name="tooltipImage">Tool tip image.</param>
    public RpcaPulldownButton(
      string name, string title, string description, string tooltip,
      ImageSource largeImage, ImageSource smallImage, ImageSource tooltipImage) : this()
    {
      this.createPullDownButtonData(name, title, description, tooltip, largeImage, smallImage, tooltipImage);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaPulldownButton"/> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="title">Title.</param>
    public RpcaPulldownButton(string name, string title) : this(name, title, null)
    {
      // empty
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaPulldownButton"/> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="title">Title.</param>
    /// <param name="largeImage">Large image.</param>
    public RpcaPulldownButton(string name, string title, ImageSource largeImage) : this(name, title, null, null, largeImage, null, null)
    {
      // empty
    }

    /// <summary>
    /// creates pull down button data.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="title">Title.</param>
    /// <param name="description">Description.</param>
    /// <param name="tooltip">Tool tip.</param>
    /// <param name="largeImage">Large image.</param>
    /// <param name="smallImage">Small image.</param>
    /// <param name="tooltipImage">Tool tip image.</param>
    protected void createPullDownButtonData(string name, string title, string description, string tooltip, ImageSource largeImage, ImageSource smallImage, ImageSource tooltipImage)
    {
      PulldownButtonData data = new PulldownButtonData(name, title);

      this.setData(data, description, tooltip, largeImage, smallImage, tooltipImage);
    }

    /// <summary>
    /// Sets data.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="description">Description.</param>
    /// <param name="tooltip">Tool tip.</param>
    /// <param name="largeImage">Large image.</param>
    /// <param name="smallImage">Small image.</param>
    /// <param name="tooltipImage">Tool tip image.</param>
    protected void setData(
      PulldownButtonData data, string description, string tooltip,
      ImageSource largeImage, ImageSource smallImage, ImageSource tooltipImage)
    {
      // Null arguments leave the matching data property at its default, so callers may pass null
      // for anything they do not need.
      if (smallImage != null)
      {
        data.Image = smallImage;
      }

      if (largeImage != null)
      {
        data.LargeImage = largeImage;
      }

      if (description != null)
      {
        data.LongDescription = description;
      }

      if (tooltip != null)
      {
        data.ToolTip = tooltip;
      }

      if (tooltipImage != null)
      {
        data.ToolTipImage = tooltipImage;
      }

      // ItemData is only the description; the actual button exists once a panel adds it and UIItem
      // is assigned.
      this.ItemData = data;
    }

    /// <summary>
    /// Adds a button.
    /// </summary>
    /// <param name="button">Button to add.</param>
    /// <returns>True if succeeded.</returns>
    public bool addButton(RpcaRibbonButton button)
    {
      if (button == null)
      {
        return false;
      }

      // Children can only be added once the pull-down itself has been placed on a panel and UIItem
      // is set.
      if (this.Button == null)
      {
        return false;
      }

      this.m_list.Add(button);
      // The button is cast first to RibbonItemData, then to PushButtonData, relying on conversions
      // of RpcaRibbonButton; ItemData must hold push button data or the cast throws.
      button.UIItem = this.Button.AddPushButton((PushButtonData)(RibbonItemData)button);
      return true;
    }

    /// <summary>
    /// Adds a seperator.
    /// </summary>
    /// <returns>True if succeeded.</returns>
    public bool addSeperator()
    {
      if (this.Button == null)
      {
        return false;
      }

      RpcaItem separator = new ItRibbonSeparator();

      // Recording the separator keeps indexes into this list aligned with the menu entries.
      this.m_list.Add(separator);
      this.Button.AddSeparator();
      return true;
    }

    /// <summary>
    /// Gets an item by index.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <returns>RPCA item.</returns>
    public RpcaItem this[int index]
    {
      get
      {
        // Indexes count separators too, so index 2 after button, separator, button returns the
        // second button.
        return this.m_list[index];
      }
    }

    /// <summary>
    /// Adds an item.
    /// </summary>
    /// <param name="item">Item to add.</param>
    public void addItem(RpcaItem item)
    {
      // Anything that is not a RpcaRibbonButton becomes null here and addButton returns false, so
      // the item is dropped without notice.
      RpcaRibbonButton upd = item as RpcaRibbonButton;
      this.addButton(upd);
    }
  }
}
