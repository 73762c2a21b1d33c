// Stand-in for the CAD host's managed proxy layer: PublicAPITypeMap, which proxy type stands for each public API type.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.Proxy;

public static class PublicAPITypeMap
{
    private static readonly Dictionary<Type, Type> s_proxyTypes = new();

    public static void registerPublicTypeMap(Type publicType, Type proxyType)
    {
        lock (s_proxyTypes)
            s_proxyTypes[publicType] = proxyType;
    }
}
