namespace Autodesk.Precast.UI.Ribbon
{
  /// <summary>
  /// Something ribbon items are added to (a panel or a pull-down).
  /// </summary>
  public interface IItemGroup
  {
    void addItem(RpcaItem item);
  }
}
