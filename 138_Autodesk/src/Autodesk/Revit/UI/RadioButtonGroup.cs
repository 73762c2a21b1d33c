using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Defines RadioButtonGroup.
  /// </summary>
  public class RadioButtonGroup : RibbonItem
  {
    /// <summary>
    /// Maps each button's name to its wrapper; the Current getter looks buttons up here by the name
    /// taken from the ribbon id.
    /// </summary>
    private Dictionary<String, ToggleButton> m_ItemsNameDictionary =
      new Dictionary<String, ToggleButton>();

    #region Protected methods

    /// <summary>
    /// Only RevitAPI.DLL can create instance of RadioButtonGroup object.
    /// </summary>
    /// <param name="item">The Autodesk.Windows.RibbonRadioButtonGroup that this Revit.UI.RadioButtonGroup object wraps.</param>
    /// <param name="parentId">The id of the parent item.</param>
    internal RadioButtonGroup(Autodesk.Windows.RibbonRadioButtonGroup item, String parentId)
      : base(item, parentId)
    {
      m_ItemType = Autodesk.Revit.UI.RibbonItemType.RadioButtonGroup;
      // Large size, vertical layout and visible text are applied here, and createRadioButtonGroup
      // applies the same settings again.
      item.Size = RibbonItemSize.Large;
      item.Orientation = Orientation.Vertical;
      item.ShowText = true;
    }

    /// <summary>
    /// Gets or sets the current button in the radio button group.
    /// </summary>
    /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">When the argument value is null.</exception>
    /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">When the button is not in the group.</exception>
    public ToggleButton Current
    {
      get
      {
        if (null != getRadioButtonGroup().Current)
        {
          String itemName = RibbonItem.getNameFromId(getRadioButtonGroup().Current.Id);
          // The indexer throws KeyNotFoundException if the current ribbon button was not added
          // through AddItem.
          ToggleButton member = m_ItemsNameDictionary[itemName];

          return member;
        }

        return null;
      }

      /// <summary>
      /// Set the current radio button of the group.
      /// </summary>
      set
      {
        if (null == value)
        {
          throw new Autodesk.Revit.Exceptions.ArgumentNullException("value");
        }

        if (m_ItemsNameDictionary.ContainsKey(value.Name))
        {
          // A button with the same name from another group has a different ribbon item and is
          // rejected with the exception below.
          if (m_ItemsNameDictionary[value.Name].getRibbonItem().Equals(value.getRibbonItem()))
          {
            // The group's Current takes the underlying toggle button, not the wrapper.
            getRadioButtonGroup().Current = value.getToggleButton();
            return;
          }
        }

        throw new Autodesk.Revit.Exceptions.ArgumentException("The button is not in the group.", "value");
      }
    }

    /// <summary>
    /// Add a radio button to the group.
    /// </summary>
    /// <param name="buttonData">Data to create a radio button.</param>
    /// <returns>The new radio button added to the radio button group.</returns>
    /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">When buttonData argument is null.</exception>
    public ToggleButton AddItem(ToggleButtonData buttonData)
    {
      // Checked before the name check, so a null entry changes nothing.
      if (null == buttonData)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException("buttonData");
      }

      //Not permit added item the same with the existed item.
      verifyNameExclusive(buttonData.Name);

      // Created only after the name check passes, so a duplicate name builds no ribbon control.
      ToggleButton button = ToggleButtonData.createToggleButton(buttonData, this.getId());

      getRadioButtonGroup().Items.Add(button.getToggleButton());

      // The ribbon item is added before the dictionary entry, so both hold the button once AddItem
      // returns.
      m_ItemsNameDictionary.Add(buttonData.Name, button);

      // Set the first added button as the current item of the group
      if (m_ItemsNameDictionary.Count == 1)
      {
        // Only the first button is selected automatically, so a group that has buttons always has
        // a current button at first.
        getRadioButtonGroup().Current = button.getToggleButton();
      }

      return button;
    }

    /// <summary>
    /// Add many radio buttons to the group.
    /// </summary>
    /// <param name="buttonData">The list of radio button data.</param>
    /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">The buttonData is null.</exception>
    /// <returns>List of new radio buttons added to radio button group.</returns>
    public IList<ToggleButton> AddItems(IList<ToggleButtonData> buttonData)
    {
      if (null == buttonData)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException("buttonData");
      }

      List<ToggleButton> addedItem = new List<ToggleButton>();

      // If one item throws, the buttons added before it stay in the group.
      foreach (ToggleButtonData member in buttonData)
      {
        addedItem.Add(AddItem(member));
      }

      return addedItem;
    }

    /// <summary>
    /// Gets the radio buttons of the group.
    /// </summary>
    /// <returns>The list of radio buttons in the group.</returns>
    public IList<ToggleButton> GetItems()
    {
      List<ToggleButton> items = new List<ToggleButton>();

      foreach (ToggleButton item in m_ItemsNameDictionary.Values)
      {
        items.Add(item);
      }

      return items;
    }

    #endregion /*Protected methods*/

    internal Autodesk.Windows.RibbonRadioButtonGroup getRadioButtonGroup()
    {
      return getRibbonItem() as Autodesk.Windows.RibbonRadioButtonGroup;
    }

    /// <summary>
    /// Verify the name of the new item is not the same with the existing item.
    /// Forbid add the item with the existing same name.
    /// </summary>
    /// <param name="newItemName">The new item name.</param>
    internal void verifyNameExclusive(string newItemName)
    {
      // Case-sensitive match using the default string comparer.
      if (m_ItemsNameDictionary.ContainsKey(newItemName))
      {
        throw new Autodesk.Revit.Exceptions.ArgumentException("The name " + newItemName + " already exists in the group.", "newItemName");
      }
    }
  }
}
