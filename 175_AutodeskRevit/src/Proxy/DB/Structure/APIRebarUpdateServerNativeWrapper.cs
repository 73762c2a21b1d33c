/*
 * Wraps the native rebar update server under IRebarUpdateServerBase and registers a bridge creator
 * for that interface; the wrapper adds no operations of its own. Dispose runs the empty
 * ReleaseUnmanagedResources hook, then base disposal in a finally block, so the base cleanup
 * happens even if an override of the hook throws. The creator enters the table only once create()
 * runs.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
  internal class IRebarUpdateServerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, IRebarUpdateServerBase
  {

    protected virtual void ReleaseUnmanagedResources([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
    }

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

  internal class IRebarUpdateServerBridgeCreator: InterfaceBridgeCreator
  {
    private static IRebarUpdateServerBridgeCreator s_bridgeCreator;

    /// <summary>
    /// Each call replaces s_bridgeCreator and adds the same type key to MapOfBridgeCreators again.
    /// </summary>
    public static void create()
    {
      s_bridgeCreator = new IRebarUpdateServerBridgeCreator();
    }

    //It defines type's entry in the bridge creators table.
    private IRebarUpdateServerBridgeCreator()
    {
      MapOfBridgeCreators.add(typeof(IRebarUpdateServerBase), this);
    }
  }
}
