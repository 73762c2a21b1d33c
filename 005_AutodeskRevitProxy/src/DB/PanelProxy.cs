using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.Proxy.DB
{
    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::Panel (PanelProxy.h)
    /// <summary>
    ///  Provides access to panel elements in the Revit document.
    /// </summary>
    internal class PanelProxy : FamilyInstanceProxy
    {
        // Managed wrapper constructor for Panel
        internal unsafe PanelProxy(global::FamilyInstance* @object, bool owned) : base(@object, owned)
        {
        }

        // Managed wrapper constructor for Panel
        internal unsafe PanelProxy(global::FamilyInstance* @object) : base(@object)
        {
        }
    }
}
