using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Visual;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI.Events;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Represents a ComboBox.
  /// </summary>
  public class ComboBox : RibbonItem
  {
    /// <summary>
    /// Maps each member's name to its wrapper; the Current getter and setter both look members up
    /// here, so every member added to the ribbon combo must also be added here under the same name.
    /// </summary>
    internal Dictionary<string, ComboBoxMember> m_ItemsNameDictionary = 
      new Dictionary<string,ComboBoxMember>();
    #region Protected methods

    /// <summary>
    /// Only RevitAPI.DLL can create instance of ComboBox object.
    /// </summary>
    /// <param name="item">The Autodesk.Windows.RibbonCombo that this Revit.UI.ComboBox object wraps.</param>
    /// <param name="parentId">The id of the parent item.</param>
    internal ComboBox(Autodesk.Windows.RibbonCombo item, String parentId)
      : base(item, parentId)
    {
      m_ItemType = Autodesk.Revit.UI.RibbonItemType.ComboBox;

      // Grouping is switched on before any member is added, so it applies from the first item.
      item.IsGrouping = true;

      // The three handlers are attached once, when the wrapper is built, and each forwards the
      // ribbon event to the matching callback field below.
      item.DropDownOpened += new EventHandler<EventArgs>(onComboBoxDropDownOpened);
      item.DropDownClosed += new EventHandler<EventArgs>(onComboBoxDropDownClosed); 
      item.CurrentChanged += new EventHandler<RibbonPropertyChangedEventArgs>(onComboBoxCurrentChanged);
    }

    /// <summary>
    /// Get the current combo box member.
    /// </summary>
    public ComboBoxMember Current
    {
      get
      { 
        // Current on the ribbon combo may be null, or may not be a ribbon item; either case
        // returns null instead of throwing.
        if (null != getComboBox().Current)
        {
          Autodesk.Windows.RibbonItem currentItem = getComboBox().Current as Autodesk.Windows.RibbonItem;
          if (null != currentItem)
          {
            string itemName = RibbonItem.getNameFromId(currentItem.Id);
            // The indexer throws KeyNotFoundException if the current ribbon item's name was never
            // added through AddItem, so members must only enter the combo through AddItem.
            ComboBoxMember member = m_ItemsNameDictionary[itemName];
            return member;
          }
        } 

        return null;
      }

      /// <summary>
      /// Set the current combo box member.
      /// </summary>
      set 
      {
        // Null is rejected outright; a null value cannot clear the selection.
        if (null == value)
        {
          throw new Autodesk.Revit.Exceptions.ArgumentNullException("value");
        }

        if (m_ItemsNameDictionary.ContainsKey(value.Name))
        {
          // Matching by name alone is not enough: a member with the same name from another combo
          // box has a different ribbon item and is rejected.
          if (m_ItemsNameDictionary[value.Name].getRibbonItem().Equals(value.getRibbonItem()))
          {
            getComboBox().Current = value.getRibbonItem();
            return;
          }
        }

        // Reached both when the name is unknown and when the name matches but the ribbon item
        // differs.
        throw new Autodesk.Revit.Exceptions.ArgumentException("The button is not in the pulldown list.", "value");
      }
    }

    /// <summary>
    /// The image used in all size.
    /// </summary>
    public ImageSource Image
    {
      get { return getRibbonItem().Image; }
      set { getRibbonItem().Image = value; }
    }

    /// <summary>
    /// Add the combo box member to combo box.
    /// </summary>
    /// <param name="memberData">The data of ComboBox member.</param>
    /// <returns>The new ComboBox member that is added to combo box.</returns>
    public ComboBoxMember AddItem(ComboBoxMemberData memberData)
    {
      // Throws before any state changes, so a null entry leaves the combo untouched.
      if (memberData == null)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException("memberData");
      }

      //Not permit added item the same with existed item.
      verifyNameExclusive(memberData.Name);

      // Runs after the duplicate-name check, so a name clash throws before any ribbon item is
      // created.
      ComboBoxMember member = ComboBoxMemberData.createComboBoxMember(memberData, this.getId());

      // The ribbon item is added before the dictionary entry; if the dictionary Add threw here,
      // the ribbon would hold an item the dictionary does not know.
      getComboBox().Items.Add(member.getRibbonItem());

      m_ItemsNameDictionary.Add(memberData.Name, member);

      //Set the first added member as the combo box current item
      if (m_ItemsNameDictionary.Count == 1)
      {
        // Only the first member becomes current automatically; later members never change the
        // selection.
        getComboBox().Current = member.getRibbonItem();
      }

      return member;
    }

    /// <summary>
    /// Add many combo box member to combo box.
    /// </summary>
    /// <param name="memberData">The list of combo box member data.</param>
    /// <returns>List of new combo box members added to combo box.</returns>
    public IList<ComboBoxMember> AddItems(IList<ComboBoxMemberData> memberData)
    {
      if(null == memberData)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException("memberData");
      }

      List<ComboBoxMember> addedItem = new List<ComboBoxMember>();
      
      // Members are added one at a time; if one fails, the members added before it stay in the
      // combo and the partial list is discarded with the exception.
      foreach(ComboBoxMemberData member in memberData)
      {
        addedItem.Add(AddItem(member));
      }

      return addedItem;
    }

    /// <summary>
    /// Add a separator to the combo box.
    /// </summary>
    public void AddSeparator()
    {
      // Separators go only into the ribbon item list, never into the dictionary, so GetItems and
      // Current never return them.
      RibbonSeparator separator = new RibbonSeparator();
      separator.SeparatorStyle = RibbonSeparatorStyle.Line;
      getComboBox().Items.Add(separator);
    }

    /// <summary>
    /// Gets the list of combo box member in combo box.
    /// </summary>
    /// <returns>The list of combo box members in combo box.</returns>
    public IList<ComboBoxMember> GetItems()
    {
      List<ComboBoxMember> items = new List<ComboBoxMember>();

      // Only members from the name dictionary are returned, so separators are left out.
      foreach (ComboBoxMember item in m_ItemsNameDictionary.Values)
      {
        items.Add(item);
      }

      return items;
   }

    #endregion

    internal Autodesk.Windows.RibbonCombo getComboBox()
    {
      // Returns null if the wrapped item is not a RibbonCombo.
      return getRibbonItem() as Autodesk.Windows.RibbonCombo;
    }

    /// <summary>
    /// Verify the name of the new item is not the same with the existing item.
    /// Forbid add the item with the existing same name.
    /// </summary>
    /// <param name="newItemName">The new item name.</param>
    internal void verifyNameExclusive(string newItemName)
    {
      // Name comparison uses the default ordinal, case-sensitive string comparer, so "A" and "a"
      // are both allowed.
      if(m_ItemsNameDictionary.ContainsKey(newItemName))
      {
        throw new Autodesk.Revit.Exceptions.ArgumentException("The name already exists in ComboBox:" + newItemName, "newItemName");
      }
    }

    /// <summary>
    /// Callback function for ComboBox DropDown event.
    /// Can't get ComboBoxDropDownOpenedEventArgs directly(from Ribbon.ComboBox DropDown since combobox that Shown as a panel(AutodeskRibbon) doesn't support the DropDown event. 
    /// </summary>
    /// <param name="sender">The source object raised this event.</param>
    /// <param name="e">The event argument that carries the argument passed by event.</param>
    private void onComboBoxDropDownOpened(Object sender, EventArgs e)
    {
      Events.ComboBoxDropDownOpenedEventArgs dataComboBoxDropDownOpened = new Autodesk.Revit.UI.Events.ComboBoxDropDownOpenedEventArgs();
      Object[] args = new Object[] { this, dataComboBoxDropDownOpened };
      // The field is copied to a local before the call, so the delegate that is invoked cannot be
      // swapped out during the call.
      EventHandler<ComboBoxDropDownOpenedEventArgs> toInvoke = m_dropDownOpenedCallback;
      try
      {
        // If no callback was assigned, toInvoke is null and invoking it throws; that exception is
        // caught below along with any exception thrown by the callback.
        toInvoke(args[0], (Autodesk.Revit.UI.Events.ComboBoxDropDownOpenedEventArgs)args[1]);
      }
      catch (Exception except)
      {
        // Exceptions are routed through formatRevitException and not rethrown, so a failing
        // callback does not escape into the ribbon's event dispatch.
        formatRevitException(except);
      }
    }
    private EventHandler<ComboBoxDropDownOpenedEventArgs> m_dropDownOpenedCallback;

    /// <summary>
    /// Callback function for ComboBox DropDown event.
    /// Can't get ComboBoxDropDownClosedEventArgs directly from Ribbon.ComboBox DropDown since combobox that Shown as a panel(AutodeskRibbon) doesn't support the DropDown event. 
    /// </summary>
    /// <param name="sender">The source object raised this event.</param>
    /// <param name="e">The event argument that carries the argument passed by event.</param>
    private void onComboBoxDropDownClosed(Object sender, EventArgs e)
    {
      Events.ComboBoxDropDownClosedEventArgs dataComboBoxDropDownClosed = new Autodesk.Revit.UI.Events.ComboBoxDropDownClosedEventArgs();
      Object[] args = new Object[] { this, dataComboBoxDropDownClosed };
      EventHandler<ComboBoxDropDownClosedEventArgs> toInvoke = m_dropDownClosedCallback;
      try
      {
        toInvoke(args[0], (Autodesk.Revit.UI.Events.ComboBoxDropDownClosedEventArgs)args[1]);
      }
      catch (Exception except)
      {
        formatRevitException(except);
      }
    }
    private EventHandler<ComboBoxDropDownClosedEventArgs> m_dropDownClosedCallback;

    /// <summary>
    /// Call Back function for ComboBox current changed.
    /// </summary>
    /// <param name="sender">The source object raised this event.</param>
    /// <param name="e">The event argument that carries the argument passed by event.</param>
    private void onComboBoxCurrentChanged(Object sender, RibbonPropertyChangedEventArgs e)
    {
      // The ribbon's property-change arguments are passed into the Revit event arguments together
      // with this combo box.
      Events.ComboBoxCurrentChangedEventArgs dataComboBoxCurrentChanged = new Autodesk.Revit.UI.Events.ComboBoxCurrentChangedEventArgs(this, e);
      Object[] args = new Object[] { this, dataComboBoxCurrentChanged };
      EventHandler<ComboBoxCurrentChangedEventArgs> toInvoke = m_currentChangedCallback;
      try
      {
        toInvoke(args[0], (Autodesk.Revit.UI.Events.ComboBoxCurrentChangedEventArgs)args[1]);
      }
      catch (Exception except)
      {
        formatRevitException(except);
      }
    }
    private EventHandler<ComboBoxCurrentChangedEventArgs> m_currentChangedCallback;

    public event EventHandler<ComboBoxCurrentChangedEventArgs> CurrentChanged
    {
      add { m_currentChangedCallback += value; }
      remove { m_currentChangedCallback -= value; }
    }

    public event EventHandler<ComboBoxDropDownOpenedEventArgs> DropDownOpened
    {
      add { m_dropDownOpenedCallback += value; }
      remove { m_dropDownOpenedCallback -= value; }
    }

    public event EventHandler<ComboBoxDropDownClosedEventArgs> DropDownClosed
    {
      add { m_dropDownClosedCallback += value; }
      remove { m_dropDownClosedCallback -= value; }
    }
  }

  /// <summary>
  /// Represents ComboBox data.
  /// </summary>
  public class ComboBoxData : RibbonItemData
  {
    private ImageSource m_image = null;

    /// <summary>
    /// Construct the ComboBoxData with name.
    ///
    /// Exception raise by base constructer. Do not duplicate exceptions here.
    /// </summary>
    /// <param name="name">The identify name of ComboBox.</param>
    /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">The name is empty string.</exception>
    public ComboBoxData(String name) : base(name) {}

    /// <summary>
    /// The image of the ComboBox.
    /// </summary>
    public ImageSource Image
    {
      get { return m_image; }
      set { m_image = value; } 
    }

    /// <summary>
    /// Construct a ComboBox base on ComboBoxData.
    /// </summary>
    /// <param name="comboBoxData">The data of the ComboBox.</param>
    /// <param name="parentId">The id of the parent item.</param>
    /// <returns>The new ComboBox.</returns>
    internal static ComboBox createComboBox(ComboBoxData comboBoxData, String parentId)
    {
      if (null == comboBoxData)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException("comboBoxData");
      }
      // The name is checked before any ribbon control is built, so an empty name creates nothing.
      CheckStringNotEmpty(comboBoxData.Name, "comboBoxData.Name");

      UIFramework.RvtRibbonCombo realComboBox = new UIFramework.RvtRibbonCombo();

      // The wrapper constructor attaches the event handlers and marks the control as grouping
      // before the name and image are set.
      ComboBox combBox = new ComboBox(realComboBox, parentId);

      combBox.Name = comboBoxData.Name;

      if(null != comboBoxData.Image)
      {
        combBox.Image = comboBoxData.Image;
      }

      // ToolTip is assigned only when it is non-null, but setupTooltip below always runs, even
      // when the tooltip values are null.
      if(null != comboBoxData.ToolTip)
      {
        combBox.ToolTip = comboBoxData.ToolTip;
      }

      string tooltip = comboBoxData.ToolTip;
      string longDescription = comboBoxData.LongDescription;
      ImageSource tooltipImage = comboBoxData.ToolTipImage;
      combBox.setupTooltip(tooltip, longDescription, tooltipImage);

      // ShowImage is set to true even when no image was supplied.
      realComboBox.ShowImage = true;

      return combBox;
    }
  }
} // namespace UI Revit
