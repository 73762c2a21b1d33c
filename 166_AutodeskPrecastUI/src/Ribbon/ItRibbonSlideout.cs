namespace Autodesk.Precast.UI.Ribbon
{
  /// <summary>
  /// RPCA ribbon slideout.
  /// </summary>
  public class ItRibbonSlideout : RpcaItem
  {
    /// <summary>
    /// Gets the panel the slideout adds the buttons to.
    /// </summary>
    public RpcaPanel Panel { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ItRibbonSlideout" /> class.
    /// </summary>
    /// <param name="ribbonPanel">The panel.</param>
    public ItRibbonSlideout(RpcaPanel ribbonPanel) : this()
    {
      // The panel the slideout belongs to, kept so its items can be found from it.
      this.Panel = ribbonPanel;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ItRibbonSlideout" /> class.
    /// </summary>
    public ItRibbonSlideout() : base()
    {
      // empty
    }
  }
}
