namespace Autodesk.Precast.UI.Ribbon
{
  using System;

  using Autodesk.Revit.UI;
  using Autodesk.Revit.UI.Events;

  /// <summary>
  /// RPCA combobox item.
  /// </summary>
  public class RpcaRibbonComboboxItem
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRibbonComboboxItem" /> class.
    /// </summary>
    public RpcaRibbonComboboxItem() : this(false)
    {
      // Only the parameterless constructor adds the empty handlers; items made as separators leave
      // them null, which select and unselect allow for.
      this.Selected += (RpcaRibbon.dummyEvent);
      this.Unselected += (RpcaRibbon.dummyEvent);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRibbonComboboxItem" /> class.
    /// </summary>
    /// <param name="isSeperator">If the combobox shows a seperator.</param>
    public RpcaRibbonComboboxItem(bool isSeperator)
    {
      this.IsSeperator = isSeperator;
    }

    /// <summary>
    /// Event invoked when the item is selected.
    /// </summary>
    public event EventHandler<ComboBoxCurrentChangedEventArgs> Selected;

    /// <summary>
    /// Event invoked when the item is unselected.
    /// </summary>
    public event EventHandler<ComboBoxCurrentChangedEventArgs> Unselected;

    /// <summary>
    /// Gets the combobox item.
    /// </summary>
    public ComboBoxMember UIItem { get; internal set; }

    /// <summary>
    /// Gets the item data.
    /// </summary>
    public ComboBoxMemberData ItemData { get; internal set; }

    /// <summary>
    /// Gets a value if the item is a separator,
    /// </summary>
    public bool IsSeperator { get; internal set; }

    /// <summary>
    /// Gets the Rvt name.
    /// </summary>
    public string Name
    {
      get
      {
        if (this.ItemData == null)
        {
          return null;
        }

        return this.ItemData.Name;
      }
    }

    public string GroupName
    {
      get
      {
        if (this.ItemData == null)
        {
          return null;
        }

        return this.ItemData.GroupName;
      }
    }

    /// <summary>
    /// Converts the combobox item to its data.
    /// </summary>
    /// <param name="_this">RPCA combobox item.</param>
    public static implicit operator ComboBoxMemberData(RpcaRibbonComboboxItem _this)
    {
      return _this.ItemData;
    }

    /// <summary>
    /// converts the combobox item to the item it contains.
    /// </summary>
    /// <param name="_this">RPCA combobox item.</param>
    public static implicit operator ComboBoxMember(RpcaRibbonComboboxItem _this)
    {
      // Null until the item has been added to a combo box.
      return _this.UIItem;
    }

    /// <summary>
    /// raises the custom event.
    /// </summary>
    /// <param name="sender">the sender.</param>
    /// <param name="e">the event arguments.</param>
    internal void select(object sender, ComboBoxCurrentChangedEventArgs e)
    {
      this.Selected?.Invoke(sender, e);
    }

    /// <summary>
    /// raises the custom event.
    /// </summary>
    /// <param name="sender">the sender.</param>
    /// <param name="e">the event arguments.</param>
    internal void unselect(object sender, ComboBoxCurrentChangedEventArgs e)
    {
      this.Unselected?.Invoke(sender, e);
    }
  }
}
