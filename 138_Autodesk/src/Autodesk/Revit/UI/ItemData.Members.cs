using System;

namespace Autodesk.Revit.UI
{
  public partial class ItemData
  {
    /// <summary>
    /// The name of the item, the key it is found by in its panel or group.
    /// </summary>
    public string Name
    {
      get { return getProxyAsItemDataProxy().Name; }
      set { getProxyAsItemDataProxy().Name = value; }
    }

    /// <summary>
    /// The short description shown in the item's tool tip.
    /// </summary>
    public string ToolTip
    {
      get { return getProxyAsItemDataProxy().ToolTip; }
      set { getProxyAsItemDataProxy().ToolTip = value; }
    }

    internal static void CheckStringNotEmpty(string value, string argumentName)
    {
      Module1.VerifyStringArgumentIsNotNullOrEmpty(value, argumentName);
    }
  }
}
