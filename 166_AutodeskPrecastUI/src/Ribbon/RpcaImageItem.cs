namespace Autodesk.Precast.UI.Ribbon
{
  /// <summary>
  /// A ribbon item that shows images (buttons and pull-downs).
  /// </summary>
  public class RpcaImageItem : RpcaItem
  {
    public RpcaImageItem() : base()
    {
    }
  }
}
