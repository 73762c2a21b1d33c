// Stand-in for the CAD host's managed proxy layer: MapOfBridgeCreators, the table of bridge creators by interface type.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.Proxy;

public static class MapOfBridgeCreators
{
    private static readonly Dictionary<Type, InterfaceBridgeCreator> s_creators = new();

    /// <summary>Registers <paramref name="creator"/> for <paramref name="interfaceType"/>; a later call replaces an earlier one.</summary>
    public static void add(Type interfaceType, InterfaceBridgeCreator creator)
    {
        lock (s_creators)
            s_creators[interfaceType] = creator;
    }
}
