using System;
using Autodesk.Revit.GeneratedUi.Framework.Automation;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The definition of radio.
  /// The actual UI is RadioButton.
  /// </summary>
  public class Radio : ValueInput<bool>
  {
    /// <summary>
    /// The group name of the radio button.
    /// </summary>
    public string GroupName
    {
      // Radios with the same group name form one exclusive set in the view; the model itself does
      // not enforce exclusivity.
      get => _groupName;
      set
      {
        if (_groupName != value)
        {
          _groupName = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// The caption of the radio which is the display name in UI.
    /// </summary>
    public string Caption
    {
      get => _caption;
      set
      {
        if (_caption != value)
        {
          _caption = value;
          NotifyPropertyChanged();
        }
      }
    }


    /// <inheritdoc />
    protected override Type GetKnownType()
    {
      return typeof(Radio);
    }

    /// <summary>
    /// Empty defaults keep GroupName and Caption from being null.
    /// </summary>
    private string _groupName = "";
    private string _caption = "";
  }
}
