namespace bf
{
  internal partial class RibbonTooltipData
  {
    /// <summary>
    /// The tool tip the item's ribbon control shows, as a new copy; empty when it has none yet.
    /// </summary>
    public static RibbonTooltipData getTooltip(Autodesk.Revit.UI.RibbonItem item)
    {
      RibbonTooltipData shown = item.getRibbonItem().ToolTip as RibbonTooltipData;
      return shown == null ? new RibbonTooltipData(null, null, null) : new RibbonTooltipData(shown.Content, shown.ExpendedContent, shown.ExpendedImage);
    }

    /// <summary>
    /// Gives the item's ribbon control a copy of <paramref name="tooltip"/> to show.
    /// </summary>
    public static void setTooltip(Autodesk.Revit.UI.RibbonItem item, RibbonTooltipData tooltip)
    {
      item.getRibbonItem().ToolTip = new RibbonTooltipData(tooltip.Content, tooltip.ExpendedContent, tooltip.ExpendedImage);
    }
  }
}
