using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
namespace Autodesk.Revit.Proxy.DB
{
    /// <summary>
    /// Proxy class for <see cref="global::FootPrintRoof"/>.
    /// </summary>
    internal unsafe partial class FootPrintRoofProxy : RoofBaseProxy
    {
        /// <summary>
        /// Creates an owning instance of this class, wrapping an existing native object.
        /// The native object is owned by this proxy and will be destroyed when this proxy is disposed.
        /// </summary>
        internal FootPrintRoofProxy(global::ProfileRoof* @object, [MarshalAs(UnmanagedType.U1)] bool owned): base((global::RoofBase*) @object, owned)
        {
        }
        /// <summary>
        /// Creates a non-owning instance of this class, wrapping an existing native object.
        /// The object must have a non-zero reference count to ensure it does not get deleted before this constructor returns.
        /// The native object is NOT owned by this proxy and will NOT be directly destroyed when this proxy is disposed.
        /// Caution is advised since the proxy maintains a weak pointer to the native object and several operations on the proxy will fail if the object is destroyed during the proxy's lifetime.
        /// </summary>
        internal FootPrintRoofProxy(global::ProfileRoof* @object): base((global::RoofBase*) @object)
        {
        }
        /// <summary>
        /// Gets the underlying native object for this proxy, including any pointer casts required.
        /// </summary>
        internal global::ProfileRoof* getNativeObjectAsProfileRoof()
        {
            // Delegates to getFootPrintRoof with no cast, so that member must already yield a
            // ProfileRoof pointer. Any check or exception for a destroyed or disposed roof comes
            // from that call, not from this method.
            return getFootPrintRoof();
        }
    }
}
