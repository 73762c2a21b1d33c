namespace Autodesk.Precast.UI.Ribbon
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Media.Imaging;
  using Autodesk.Revit.UI;
  using Autodesk.Revit.UI.Events;

  /// <summary>
  /// Combobox item.
  /// </summary>
  public class RpcaRibbonComboBox : RpcaItem
  {
    /// <summary>
    /// List of items.
    /// </summary>
    private List<RpcaRibbonComboboxItem> m_Items = new List<RpcaRibbonComboboxItem>();

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRibbonComboBox" /> class.
    /// </summary>
    protected RpcaRibbonComboBox() : base()
    {
      // Empty handlers keep the forwarding Invoke calls from throwing on a null delegate.
      this.CurrentChanged += (RpcaRibbon.dummyEvent);
      this.DropDownClosed += (RpcaRibbon.dummyEvent);
      this.DropDownOpened += (RpcaRibbon.dummyEvent);
    }

    /// <summary>
    /// Event invoked when the current item changes.
    /// </summary>
    public event EventHandler<ComboBoxCurrentChangedEventArgs> CurrentChanged;

    /// <summary>
    /// Event invoked when the drop down is closed.
    /// </summary>
    public event EventHandler<ComboBoxDropDownClosedEventArgs> DropDownClosed;

    /// <summary>
    /// Event invoked when the drop down opens.
    /// </summary>
    public event EventHandler<ComboBoxDropDownOpenedEventArgs> DropDownOpened;

    /// <summary>
    /// Gets the combox.
    /// </summary>
    public ComboBox ComboBox
    {
      get
      {
        if (this.UIItem == null)
        {
          return null;
        }

        return this.UIItem as ComboBox;
      }
    }

    /// <summary>
    /// Gets the current item.
    /// </summary>
    public RpcaRibbonComboboxItem Current
    {
      get
      {
        var combobox = this.ComboBox;
        if (combobox == null)
        {
          return null;
        }

        var rvtItem = combobox.Current;
        if (rvtItem == null)
        {
          return null;
        }

        // Items are matched by the Revit member object, not by name, so separators, which have no
        // UIItem, never match.
        var item = this.m_Items.FirstOrDefault(_item => rvtItem.Equals(_item.UIItem));
        return item;
      }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public string Value
    {
      get
      {
        if (this.Current == null)
        {
          return null;
        }

        return this.Current.Name;
      }
    }

    public string GroupName
    {
      get
      {
        if (this.Current == null)
        {
          return null;
        }

        return this.Current.GroupName;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRibbonComboBox" /> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="description">Description.</param>
    /// <param name="tooltip">Tool tip.</param>
    /// <param name="image">Image.</param>
    /// <param name="tooltipImage">Tool tip image.</param>
    public RpcaRibbonComboBox(
      string name, string description, string tooltip,
      BitmapImage image, BitmapImage tooltipImage) : this()
    {
      this.createComboboxData(name, description, tooltip, image, tooltipImage);

      // Revit events are hooked only once UIItem is set, since the combo box does not exist before
      // it is placed.
      this.UIItemSet += new System.EventHandler(this.ItRibbonCombobox_UIItemSet);

      // Names are registry keys: creating a second box with the same name throws, and the registry
      // holds each box for the life of the process.
      boxes.Add(name, this);
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRibbonComboBox" /> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="assemblyname">Assembly name.</param>
    /// <param name="classname">Class name.</param>
    private RpcaRibbonComboBox(string name, string assemblyname, string classname) : this(name, null)
    {
      // empty
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRibbonComboBox" /> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="image">Image.</param>
    public RpcaRibbonComboBox(string name, BitmapImage image) : this(name, null, null, image, null)
    {

    }

    /// <summary>
    /// Creates the combobox data.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="description">Description.</param>
    /// <param name="tooltip">Tool tip.</param>
    /// <param name="image">Image.</param>
    /// <param name="tooltipImage">Tool tip image.</param>
    private void createComboboxData(string name, string description, string tooltip, BitmapImage image, BitmapImage tooltipImage)
    {
      var data = new ComboBoxData(name);

      if (image != null)
      {
        data.Image = image;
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

      this.ItemData = data;
    }

    /// <summary>
    /// Adds an item to the combobox.
    /// </summary>
    /// <param name="name">Name of the item.</param>
    /// <param name="text">Text shown.</param>
    /// <param name="groupname">Group name.</param>
    /// <param name="image">Image.</param>
    /// <returns>RPCA combobox item.</returns>
    public RpcaRibbonComboboxItem addItem(string name, string text, string groupname, BitmapImage image)
    {
      var data = new ComboBoxMemberData(name, text);

      data.GroupName = groupname;
      // Image may be null here, unlike the other setters, which skip null values.
      data.Image = image;

      return this.addItem(data);
    }

    /// <summary>
    /// Adds an item.
    /// </summary>
    /// <param name="data">The data of the item.</param>
    /// <returns>RPCA combobox item.</returns>
    public RpcaRibbonComboboxItem addItem(ComboBoxMemberData data)
    {
      RpcaRibbonComboboxItem ricbi = new RpcaRibbonComboboxItem();
      ricbi.ItemData = data;

      var success = this.addItem(ricbi);

      if (success)
      {
        return ricbi;
      }

      return null;
    }

    /// <summary>
    /// add ComboBoxMemberData 
    /// </summary>
    /// <param name="item">The RPCA combobox item.</param>
    /// <returns>True if succeeded.</returns>
    public bool addItem(RpcaRibbonComboboxItem item)
    {
      var combobox = this.ComboBox;
      if (combobox == null)
      {
        return false;
      }

      // A separator has no Revit member, so the item's UIItem is null; it is still recorded so
      // indexes stay in step with the visible list.
      if (item.IsSeperator)
      {
        item.UIItem = null; // an item is null
        combobox.AddSeparator();
        this.m_Items.Add(item);
        return true;
      }

      // Regular items are recorded only after Revit accepts them, so m_Items stays in menu order.
      item.UIItem = combobox.AddItem(item);
      this.m_Items.Add(item);
      return true;
    }

    /// <summary>
    /// Adds a separator.
    /// </summary>
    /// <returns>True if succeeded.</returns>
    public bool addSeperator()
    {
      var combobox = this.ComboBox;
      if (combobox == null)
      {
        return false;
      }

      combobox.AddSeparator();

      // The separator record keeps indexes in step with the visible list, and its null ItemData
      // makes its Name null.
      RpcaRibbonComboboxItem separator = new RpcaRibbonComboboxItem(true);
      this.m_Items.Add(separator);
      return true;
    }

    /// <summary>
    /// find an item by string identifier.
    /// </summary>
    /// <param name="name">the name to look for.</param>
    /// <returns>RPCA combobox item.</returns>
    public RpcaRibbonComboboxItem findItem(string name)
    {
      if (name == null)
      {
        return null;
      }

      var item = this.m_Items.FirstOrDefault(_item => _item != null && name.Equals(_item.Name));

      return item;
    }

    /// <summary>
    /// find an item by the item it is.
    /// </summary>
    /// <param name="member">the combobox item.</param>
    /// <returns>RPCA combobox item.</returns>
    public RpcaRibbonComboboxItem findItem(ComboBoxMember member)
    {
      if (member == null)
      {
        return null;
      }

      var item = this.m_Items.FirstOrDefault(
        _item => _item != null && member.Equals(_item.UIItem));

      return item;
    }

    /// <summary>
    /// sets the combobox if its changed.
    /// </summary>
    /// <param name="sender">the sender.</param>
    /// <param name="e">the event arguments.</param>
    private void ItRibbonCombobox_UIItemSet(object sender, System.EventArgs e)
    {
      var combobox = this.ComboBox;
      if (combobox == null)
      {
        combobox = sender as ComboBox;
        if (combobox != null)
        {
          combobox.CurrentChanged -= this.combobox_CurrentChanged;
          combobox.DropDownClosed -= this.combobox_DropDownClosed;
          combobox.DropDownOpened -= this.combobox_DropDownOpened;
        }

        return;
      }

      // Adding again without a clear in between would subscribe twice and forward each event
      // twice.
      combobox.CurrentChanged += this.combobox_CurrentChanged;
      combobox.DropDownClosed += this.combobox_DropDownClosed;
      combobox.DropDownOpened += this.combobox_DropDownOpened;
    }

    /// <summary>
    /// Event for a dropdown opening.
    /// </summary>
    /// <param name="sender">the sender.</param>
    /// <param name="e">event args.</param>
    private void combobox_DropDownOpened(object sender, ComboBoxDropDownOpenedEventArgs e)
    {
      this.DropDownOpened.Invoke(sender, e);
    }

    /// <summary>
    /// Event for a dropdown closing event.
    /// </summary>
    /// <param name="sender">the sender.</param>
    /// <param name="e">event args.</param>
    private void combobox_DropDownClosed(object sender, ComboBoxDropDownClosedEventArgs e)
    {
      this.DropDownClosed.Invoke(sender, e);
    }

    /// <summary>
    /// changes the current item of the combobox.
    /// </summary>
    /// <param name="sender">the sender.</param>
    /// <param name="e">the event arguments.</param>
    private void combobox_CurrentChanged(object sender, ComboBoxCurrentChangedEventArgs e)
    {
      // The combo box event is raised before the per-item unselect and select events.
      this.CurrentChanged.Invoke(sender, e);

      // The old item is unselected before the new one is selected; items not found are skipped.
      var oldValue = this.findItem(e.OldValue);
      if (oldValue != null)
      {
        oldValue.unselect(sender, e);
      }

      var newValue = this.findItem(e.NewValue);
      if (newValue != null)
      {
        newValue.select(sender, e);
      }
    }

    /// <summary>
    /// iterate the combobox items.
    /// </summary>
    /// <param name="index">the index to get.</param>
    /// <returns>RPCA combobox item.</returns>
    public RpcaRibbonComboboxItem this[int index]
    {
      get
      {
        return this.m_Items[index];
      }
    }

    private static Dictionary<string, RpcaRibbonComboBox> boxes = new Dictionary<string, RpcaRibbonComboBox>();

    public static RpcaRibbonComboboxItem getSelectedItem(string comboboxName)
    {
      if (comboboxName == null)
      {
        return null;
      }

      RpcaRibbonComboBox combobox;
      RpcaRibbonComboboxItem res = null;
      var found = boxes.TryGetValue(comboboxName, out combobox);
      if (found)
      {
        res = combobox.Current;
      }

      return res;
    }

    public static string getSelectedValue(string comboboxName)
    {
      var current = getSelectedItem(comboboxName);
      if (current == null || current.ItemData == null)
      {
        return null;
      }

      // Returns the shown text, while Value returns the member's Name.
      return current.ItemData.Text;
    }
  }
}
