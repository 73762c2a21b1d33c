namespace Autodesk.Precast.UI.Ribbon
{
  using System.Collections.Generic;

  using Autodesk.Revit.UI;
  using Autodesk.Windows;
  using UIFramework;

  /// <summary>
  /// RPCA panel.
  /// </summary>
  public class RpcaPanel : IItemGroup
  {
    private RpcaRibbon parent;

    /// <summary>
    /// Gets the RPCA panel.
    /// </summary>
    public Autodesk.Revit.UI.RibbonPanel UIPanel { get; private set; }

    /// <summary>
    /// Gets the ribbon panel.
    /// </summary>
    public RvtRibbonPanel Panel { get; private set; }

    /// <summary>
    /// Gets the id.
    /// </summary>
    public string Id { get; private set; }

    /// <summary>
    /// Gets the Name.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether the panel is visible or not.
    /// </summary>
    public bool Visible
    {
      get
      {
        // Reports hidden rather than throwing when either wrapper is missing.
        if (this.UIPanel == null || this.Panel == null)
        {
          return false;
        }

        return this.Panel.IsVisible;
      }

      set
      {
        // Setting is silently ignored while either wrapper is missing.
        if (this.UIPanel == null || this.Panel == null)
        {
          return;
        }

        this.Panel.IsVisible = value;
      }
    }

    private List<RpcaItem> ribbonItems = new List<RpcaItem>();

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaPanel" /> class.
    /// </summary>
    /// <param name="ribbon">Ribbon.</param>
    /// <param name="id">Id.</param>
    /// <param name="name">Name.</param>
    /// <param name="description">Description.</param>
    public RpcaPanel(RpcaRibbon ribbon, string id, string name, string description)
    {
      this.parent = ribbon;
      this.Id = id;
      this.Name = name;

      this.Panel = new RvtRibbonPanel();
      this.Panel.Source = new RibbonPanelSource();
      this.Panel.Source.Name = name;
      this.Panel.Source.Id = id;
      this.Panel.Source.Title = name;
      this.Panel.Source.Description = description;

      // Visibility of the panel is driven by this filter string, so it shows only when both
      // conditions hold.
      this.Panel.Tag = new ControlHelperExtension()
                         {
                           VisibleFilter = "Family:Project & DisciplineOption:EnablePrecast"
                         };

      // The Revit wrapper has no public constructor for an existing AdWindows panel, so its
      // non-public (AdWindows panel, tab id) constructor is found by reflection; if that signature
      // is absent, constructorInfo is null and the Invoke below throws.
      System.Reflection.BindingFlags bf = System.Reflection.BindingFlags.NonPublic |
                                          System.Reflection.BindingFlags.Instance |
                                          System.Reflection.BindingFlags.DeclaredOnly;

      var constructorInfo = typeof(Autodesk.Revit.UI.RibbonPanel).GetConstructor(
        bf,
        null,
        new System.Type[] { typeof(Autodesk.Windows.RibbonPanel), typeof(string) },
        null);

      // Both wrappers share the same underlying AdWindows panel, so changes through UIPanel and
      // Panel affect one object.
      this.UIPanel = constructorInfo.Invoke(new object[] { this.Panel, ribbon.Id }) as Autodesk.Revit.UI.RibbonPanel;
    }

    /// <summary>
    /// Adds an item.
    /// </summary>
    /// <param name="item">Item to add.</param>
    public void addItem(RpcaItem item)
    {
      // Stacks go through addItemStack so their members are laid out vertically instead of as one
      // item.
      if (!(item is RpcaItemStack))
      {
        this.ribbonItems.Add(item);
        item.UIItem = this.UIPanel.AddItem(item);
      }
      else
      {
        this.addItemStack(item as RpcaItemStack);
      }
    }


    private void addItemStack(RpcaItemStack items)
    {
      int count = items.Count;
      // Only stacks of one to three items are placed; any other count adds nothing and leaves no
      // record in ribbonItems.
      switch (count)
      {
        // A single-item stack is added as a plain item, but the stack itself is what gets
        // recorded.
        case 1:
          this.ribbonItems.Add(items);
          items.Item1.UIItem = this.UIPanel.AddItem(items.Item1);
          break;
        case 2:
          this.ribbonItems.Add(items);
          var list2 = this.UIPanel.AddStackedItems(items.Item1, items.Item2);
          // The returned list follows argument order, so index 0 belongs to Item1, 1 to Item2, 2
          // to Item3.
          items.Item1.UIItem = list2[0];
          items.Item2.UIItem = list2[1];
          break;
        case 3:
          this.ribbonItems.Add(items);
          var list3 = this.UIPanel.AddStackedItems(items.Item1, items.Item2, items.Item3);
          items.Item1.UIItem = list3[0];
          items.Item2.UIItem = list3[1];
          items.Item3.UIItem = list3[2];
          break;
      }
    }

    /// <summary>
    /// Adds a separator.
    /// </summary>
    public void addSeperator()
    {
      this.UIPanel.AddSeparator();

      // The separator is recorded so ribbonItems stays in the same order as the items on the
      // panel.
      this.ribbonItems.Add(new ItRibbonSeparator());
    }

    /// <summary>
    /// Adds a slideout.
    /// </summary>
    public void addSlideOut()
    {
      this.UIPanel.AddSlideOut();

      // The slideout record keeps this panel so later items can be traced to it; everything added
      // after this point goes into the slideout area.
      this.ribbonItems.Add(new ItRibbonSlideout(this));
    }

    /// <summary>
    /// Converts the RPCA panel to a ribbon panel.
    /// </summary>
    /// <param name="_this">RPCA panel.</param>
    public static implicit operator Autodesk.Windows.RibbonPanel(RpcaPanel _this)
    {
      return _this.Panel;
    }

    /// <summary>
    /// Converts the RPCA Panel to a Revit panel.
    /// </summary>
    /// <param name="_this">RPCA panel.</param>
    public static implicit operator Autodesk.Revit.UI.RibbonPanel(RpcaPanel _this)
    {
      return _this.UIPanel;
    }
  }
}
