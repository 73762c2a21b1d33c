/*
 * Stands for the rebar splice server behind IRebarSpliceServerBase and registers a bridge creator
 * for that interface. Every splice operation on the wrapper throws an
 * InvalidOperationExceptionProxy that names the called function, so callers get an exception
 * rather than a result. Disposal runs the empty ReleaseUnmanagedResources hook first and then
 * hands on to the base IExternalServerNativeWrapper in a finally block, so the base runs even if
 * the hook throws. The bridge creator adds itself to MapOfBridgeCreators only when create() is
 * called, and the static field keeps that instance reachable.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
  internal class IRebarSpliceServerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, IRebarSpliceServerBase
  {

    protected virtual void ReleaseUnmanagedResources([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
    }

    // The server these calls go to is the host's native one, which this build does not hold.
    private static Autodesk.Revit.Proxy.Exceptions.InvalidOperationExceptionProxy NoNativeServer(string function) =>
      new Autodesk.Revit.Proxy.Exceptions.InvalidOperationExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("APIRebarSpliceServerWrapper", 0, function), "The host's native rebar splice server is not available.");

    public System.Collections.Generic.IList<ElementIdProxy> SpliceRebar(DocumentProxy document, ElementIdProxy rebarToSplit, RebarSpliceOptionsProxy spliceOptions, System.Collections.Generic.IList<RebarSpliceGeometryProxy> spliceGeometries) => throw NoNativeServer(nameof(SpliceRebar));

    public ElementIdProxy UnifyRebars(DocumentProxy document, ElementIdProxy firstRebar, ElementIdProxy secondRebar) => throw NoNativeServer(nameof(UnifyRebars));

    public bool TransformLapPosition(DocumentProxy document, ElementIdProxy sourceRebarId, int sourceEnd, ElementIdProxy targetRebarId, int targetEnd, TransformProxy transform) => throw NoNativeServer(nameof(TransformLapPosition));

    public void UpdateShiftedBarInSplice(DocumentProxy document, ElementIdProxy rebarId, int barEnd) => throw NoNativeServer(nameof(UpdateShiftedBarInSplice));

    /// <summary>
    /// The try/finally makes base disposal run even when an override of ReleaseUnmanagedResources
    /// throws; both branches pass the same flag on to the hook and to the base.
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

  internal class IRebarSpliceServerBridgeCreator: InterfaceBridgeCreator
  {
    private static IRebarSpliceServerBridgeCreator s_bridgeCreator;

    /// <summary>
    /// Each call constructs a new creator, replacing s_bridgeCreator, and so runs
    /// MapOfBridgeCreators.add again for the same interface type.
    /// </summary>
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
