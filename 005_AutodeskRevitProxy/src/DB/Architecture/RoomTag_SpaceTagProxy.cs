using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.Proxy.DB.Architecture
{
    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::Architecture::RoomTagType (RoomTag_SpaceTagProxy.h)
    /// <summary>
    ///  Type of the Room Tag.
    /// </summary>
    internal class RoomTagTypeProxy : FamilySymbolProxy
    {
        // Managed wrapper constructor for RoomTagType
        internal unsafe RoomTagTypeProxy(global::FamilySymbol* @object, bool owned) : base(@object, owned)
        {
        }

        // Managed wrapper constructor for RoomTagType
        internal unsafe RoomTagTypeProxy(global::FamilySymbol* @object) : base(@object)
        {
        }
    }
}

namespace Autodesk.Revit.Proxy.DB.Mechanical
{
    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::Mechanical::SpaceTagType (RoomTag_SpaceTagProxy.h)
    /// <summary>
    ///  Type of the Space Tag.
    /// </summary>
    internal class SpaceTagTypeProxy : FamilySymbolProxy
    {
        // Managed wrapper constructor for SpaceTagType
        internal unsafe SpaceTagTypeProxy(global::FamilySymbol* @object, bool owned) : base(@object, owned)
        {
        }

        // Managed wrapper constructor for SpaceTagType
        internal unsafe SpaceTagTypeProxy(global::FamilySymbol* @object) : base(@object)
        {
        }
    }
}
