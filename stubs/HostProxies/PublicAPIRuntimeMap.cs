// Stand-in for the CAD host's managed proxy layer: PublicAPIRuntimeMap, the public-object creators by proxy type.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.Proxy;

public static class PublicAPIRuntimeMap
{
    private static readonly Dictionary<Type, PublicAPICreator> s_creators = new();

    public static void registerPublicRuntimeMap(Type proxyType, PublicAPICreator creator)
    {
        lock (s_creators)
            s_creators[proxyType] = creator;
    }

    /// <summary>
    /// The creator registered for the proxy's own type, else for its nearest registered base type;
    /// null when none is registered.
    /// </summary>
    public static PublicAPICreator getPublicAPICreator(object proxy)
    {
        lock (s_creators)
        {
            for (Type type = proxy?.GetType(); type != null; type = type.BaseType)
            {
                if (s_creators.TryGetValue(type, out PublicAPICreator creator))
                    return creator;
            }
        }
        return null;
    }
}
