using System;
using System.Collections.Generic;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>
    /// The wrapper creators by the add-in interface they wrap.
    /// </summary>
    public static class MapOfManagedWrapperCreators
    {
        private static readonly Dictionary<Type, InterfaceManagedWrapperCreator> s_creators = new Dictionary<Type, InterfaceManagedWrapperCreator>();

        public static void add(Type interfaceType, InterfaceManagedWrapperCreator creator)
        {
            lock (s_creators)
            {
                s_creators[interfaceType] = creator;
            }
        }

        /// <summary>
        /// Wraps <paramref name="interfaceObject"/> with the creator registered for
        /// <paramref name="interfaceType"/>; null when none is registered.
        /// </summary>
        public static ProxyInterfaceBase createManagedWrapper(object interfaceObject, Type interfaceType)
        {
            InterfaceManagedWrapperCreator creator;
            lock (s_creators)
            {
                s_creators.TryGetValue(interfaceType, out creator);
            }
            // Each creator declares its own createManagedWrapper, so the call binds at run time.
            return creator == null ? null : (ProxyInterfaceBase)((dynamic)creator).createManagedWrapper(interfaceObject);
        }
    }
}
