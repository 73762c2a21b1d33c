using System;
using System.Windows.Controls;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Represents data using for creating a RadioButtonGroup.
  /// </summary>
  public class RadioButtonGroupData : RibbonItemData
  {
    /// <summary>
    /// Construct a new instance of the RadioButtonGroupData based on the name provided.
    /// </summary>
    /// <param name="name">The identify name of the radio button group.</param>
    /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">The name is empty string.</exception>
    public RadioButtonGroupData(string name)
      : base(name)
    {
    }

    internal static RadioButtonGroup createRadioButtonGroup(RadioButtonGroupData radioButtonGroupData,String parentId)
    {
      if (null == radioButtonGroupData)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException("radioButtonGroupData");
      }

      // The name must be non-empty before any ribbon control is created.
      CheckStringNotEmpty(radioButtonGroupData.Name, "radioButtonGroupData.Name");

      RibbonRadioButtonGroup realRadioButtonGroup = new RibbonRadioButtonGroup();
      RadioButtonGroup radioButtonGroup = new RadioButtonGroup(realRadioButtonGroup,parentId);

      radioButtonGroup.Name = radioButtonGroupData.Name;

      if (null != radioButtonGroupData.ToolTip)
      {
        radioButtonGroup.ToolTip = radioButtonGroupData.ToolTip;
      }

      // Repeats the layout settings made in the RadioButtonGroup constructor; ShowImage is set
      // only here.
      realRadioButtonGroup.Orientation = Orientation.Vertical;
      realRadioButtonGroup.Size = RibbonItemSize.Large;
      realRadioButtonGroup.ShowText = true;
      realRadioButtonGroup.ShowImage = true;
      return radioButtonGroup;
    }
  }
}
