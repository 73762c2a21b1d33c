/*
 * Wraps the host's ToggleButtonData as a precast ribbon item: the constructor builds the data from
 * the command's assembly and class and passes it to fillButtonData, and the explicit cast returns
 * ItemData as ToggleButtonData.
 */
namespace Autodesk.Precast.UI.Ribbon
{
  using System.Windows.Media;

  using Autodesk.Revit.UI;

  /// <summary>
  /// A toggle button of a radio button group.
  /// </summary>
  public class ItRibbonToggleButton : RpcaRibbonButton
  {
    public ItRibbonToggleButton(
      string name, string title, string assemblyname, string classname,
      ImageSource largeImage, ImageSource smallImage, string tooltip, string helpLink) : base()
    {
      ToggleButtonData data = new ToggleButtonData(name, title, assemblyname, classname);
      this.fillButtonData(data, null, smallImage, largeImage, null, tooltip, null, helpLink);
    }

    public static explicit operator ToggleButtonData(ItRibbonToggleButton _this)
    {
      // This returns null when ItemData is not a ToggleButtonData, because `as` does not throw.
      return _this.ItemData as ToggleButtonData;
    }
  }
}
