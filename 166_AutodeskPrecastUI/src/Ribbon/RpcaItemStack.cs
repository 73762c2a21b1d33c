namespace Autodesk.Precast.UI.Ribbon
{
  /// <summary>
  /// One to three items stacked in one column of a panel.
  /// </summary>
  public class RpcaItemStack : RpcaItem
  {
    public RpcaItemStack(RpcaItem item1, RpcaItem item2 = null, RpcaItem item3 = null) : base()
    {
      this.Item1 = item1;
      this.Item2 = item2;
      this.Item3 = item3;
    }

    public RpcaItem Item1 { get; private set; }

    public RpcaItem Item2 { get; private set; }

    public RpcaItem Item3 { get; private set; }

    public int Count
    {
      get
      {
        return this.Item3 != null ? 3 : this.Item2 != null ? 2 : this.Item1 != null ? 1 : 0;
      }
    }
  }
}
