using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.Proxy.DB.Structure
{
    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::Structure::TrussType (TrussTypeProxy.h)
    /// <summary>
    ///  A FamilySymbol which represents the "Truss Type".
    /// </summary>
    internal class TrussTypeProxy : FamilySymbolProxy
    {
        // Managed wrapper constructor for TrussType
        internal unsafe TrussTypeProxy(global::FamilySymbol* @object, bool owned) : base(@object, owned)
        {
        }

        // Managed wrapper constructor for TrussType
        internal unsafe TrussTypeProxy(global::FamilySymbol* @object) : base(@object)
        {
        }
    }
}
