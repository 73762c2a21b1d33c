namespace Autodesk.Precast.UI.Ribbon
{
  /// <summary>
  /// RPCA ribbon separator.
  /// </summary>
  public class ItRibbonSeparator : RpcaItem
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ItRibbonSeparator" /> class.
    /// </summary>
    public ItRibbonSeparator() : base()
    {
      // empty
    }
  }
}
