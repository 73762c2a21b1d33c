namespace Autodesk.Revit.Proxy.DB.Structure
{
  /// <summary>
  /// Empty hook for subclasses chained before the base server wrapper's disposal.
  /// </summary>
  internal class IRebarSpliceServerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, IRebarSpliceServerBase
  {

    protected virtual void ReleaseUnmanagedResources([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
    }

    /// <summary>
    /// The finally guarantees base disposal even if the hook throws.
    /// </summary>
    protected override void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
    {
            if (disposing)
            {
                try
                {
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    ReleaseUnmanagedResources(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
  }

  /// <summary>
  /// Registers the bridge creator for IRebarSpliceServerBase; create() must run before that
  /// interface can be bridged.
  /// </summary>
  internal class IRebarSpliceServerBridgeCreator: InterfaceBridgeCreator
  {
    private static IRebarSpliceServerBridgeCreator s_bridgeCreator;

    public static void create()
    {
      s_bridgeCreator = new IRebarSpliceServerBridgeCreator();
    }

    //It defines type's entry in the bridge creators table.
    private IRebarSpliceServerBridgeCreator()
    {
      MapOfBridgeCreators.add(typeof(IRebarSpliceServerBase), this);
    }
  }
}
