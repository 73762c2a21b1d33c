namespace Autodesk.Precast.UI.Ribbon
{
  using System.Collections.Generic;
  using System.Linq;

  using Autodesk.Revit.UI;

  /// <summary>
  /// RPCA radio button group.
  /// </summary>
  public class RpcaRadioButtonGroup : RpcaItem
  {
    /// <summary>
    /// List of buttons.
    /// </summary>
    private List<ItRibbonToggleButton> m_buttons = new List<ItRibbonToggleButton>();

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRadioButtonGroup" /> class.
    /// </summary>
    public RpcaRadioButtonGroup()
    {
      // empty
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRadioButtonGroup" /> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="text">Text.</param>
    public RpcaRadioButtonGroup(string name, string text) : this()
    {
      this.ItemData = new RadioButtonGroupData(name);
    }

    /// <summary>
    /// Gets the radio button group.
    /// </summary>
    public RadioButtonGroup RadioButtonGroup
    {
      get
      {
        if (this.UIItem == null)
        {
          return null;
        }

        return this.UIItem as RadioButtonGroup;
      }
    }

    /// <summary>
    /// Gets selected.
    /// </summary>
    public ItRibbonToggleButton Selected
    {
      get
      {
        // Throws if the group has not been placed yet, since RadioButtonGroup is then null.
        var uisel = this.RadioButtonGroup.Current;
        // Buttons are matched by Name, so names must be unique within the group; returns null if
        // none matches.
        return m_buttons.FirstOrDefault(button => button.Name == uisel.Name);
      }
    }

    /// <summary>
    /// Adds a button.
    /// </summary>
    /// <param name="button">Button to add.</param>
    /// <returns>True if succeeded.</returns>
    public bool addButton(ItRibbonToggleButton button)
    {
      if (this.RadioButtonGroup == null)
      {
        return false;
      }

      // The Revit group is updated before the local list, so a failure here leaves m_buttons
      // unchanged.
      this.RadioButtonGroup.AddItem((ToggleButtonData)button);

      this.m_buttons.Add(button);

      return true;
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <returns>List of items.</returns>
    public List<ItRibbonToggleButton> getItems()
    {
      // Returns a copy, so callers cannot alter the group's own list.
      return new List<ItRibbonToggleButton>(this.m_buttons);
    }
  }
}
