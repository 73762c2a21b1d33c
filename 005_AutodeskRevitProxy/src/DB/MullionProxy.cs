using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.Proxy.DB
{
    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::Mullion (MullionProxy.h)
    /// <summary>
    ///  Provides access to mullion elements in the Revit document.
    /// </summary>
    internal class MullionProxy : FamilyInstanceProxy
    {
        // Managed wrapper constructor for Mullion
        internal unsafe MullionProxy(global::FamilyInstance* @object, bool owned) : base(@object, owned)
        {
        }

        // Managed wrapper constructor for Mullion
        internal unsafe MullionProxy(global::FamilyInstance* @object) : base(@object)
        {
        }
    }
}
