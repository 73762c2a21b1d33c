using System;
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Represents a pulldown button.
  /// </summary>
  public class PulldownButton : RibbonButton
  {
    internal Dictionary<String, PushButton> m_ItemsNameDictionary = new Dictionary<String, PushButton>();

    /// <summary>
    /// Only RevitAPI.DLL can create instance of PulldownButton object.
    /// </summary>
    /// <param name="item">The Autodesk.Windows.RibbonSplitButton that this Revit.UI.PulldownButton object wraps.</param>
    /// <param name="parentId">The id of the parent item.</param>
    internal PulldownButton(Autodesk.Windows.RibbonSplitButton item, String parentId)
      : base(item, parentId)
    {
      m_ItemType = Autodesk.Revit.UI.RibbonItemType.PulldownButton;
    }

    #region Public methods.
    /// <summary>
    /// Gets the list of pushbutton members.
    /// </summary>
    /// <returns>Returns the list of pushbutton members.</returns>
    public IList<PushButton> GetItems()
    {
      List<PushButton> result = new List<PushButton>();

      foreach (PushButton member in m_ItemsNameDictionary.Values)
      {
        result.Add(member);
      }

      return result;
    }

    /// <summary>
    /// Add a pushbutton member to pulldown.
    /// </summary>
    /// <param name="buttonData">Data to create a PushButton.</param>
    /// <returns>The new PushButton added to the Pulldown.</returns>
    /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">When buttonData argument is null.</exception>
    public PushButton AddPushButton(PushButtonData buttonData)
    {
      if (buttonData == null)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException("buttonData");
      }

      //Not permit added item the same with existed item.
      verifyNameExclusive(buttonData.Name);

      // Pulldown members are always created at standard size.
      PushButton pushButtonMember = PushButtonData.createPushButton(buttonData, true, this.getId());

      //Let add-in know this pushbutton wil show in pulldown.
      pushButtonMember.isInPulldown = true;

      getPulldownButton().Items.Add(pushButtonMember.getRibbonButton());

      m_ItemsNameDictionary.Add(buttonData.Name, pushButtonMember);
      // Only a split button gets a current item, and only from its first member.
      if (getPulldownButton().IsSplit && m_ItemsNameDictionary.Count == 1)
      {
        getPulldownButton().Current = pushButtonMember.getRibbonButton();
      }
      return pushButtonMember;
    }

    /// <summary>
    /// Add a separator to the pulldown.
    /// </summary>
    public void AddSeparator()
    {
      RibbonSeparator separator = new RibbonSeparator();
      separator.SeparatorStyle = RibbonSeparatorStyle.Line;
      // Separators are not added to the name dictionary, so GetItems never returns them.
      getPulldownButton().Items.Add(separator);
    }
    #endregion/*Public methods.*/

    internal RibbonSplitButton getPulldownButton()
    {
      return getRibbonItem() as RibbonSplitButton;
    }

    /// <summary>
    /// Verify the name of the new item is not the same with the existing item.
    /// Forbid add the item with the existing same name.
    /// </summary>
    /// <param name="newItemName">The new item name.</param>
    internal void verifyNameExclusive(string newItemName)
    {
      // Names are unique within one pulldown only, compared case-sensitively.
      if (m_ItemsNameDictionary.ContainsKey(newItemName))
      {
        throw new Autodesk.Revit.Exceptions.ArgumentException("The name already exists in pulldown:" + newItemName, "newItemName");
      }
    }
  }
}
