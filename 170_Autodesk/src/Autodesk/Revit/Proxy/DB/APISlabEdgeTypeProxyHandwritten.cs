/*
 * Adapts an EdgeSlabAttr pointer to the sweep-host-type base proxy, with owning and non-owning
 * constructors. All behaviour lives in the base class.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
namespace Autodesk.Revit.Proxy.DB
{
    /// <summary>
    /// Proxy class for <see cref="global::Autodesk::Revit::DB::Architecture::SlabEdgeType"/>.
    /// </summary>
    internal unsafe class SlabEdgeTypeProxy : HostedSweepTypeProxy
    {
        /// <summary>
        /// Owning form: the pointer is upcast to SweepHostAttr, and the owned flag is passed on
        /// unchanged.
        /// </summary>
        internal SlabEdgeTypeProxy(global::EdgeSlabAttr* @object, [MarshalAs(UnmanagedType.U1)] bool owned): base((global::SweepHostAttr*) @object, owned)
        {
        }

        /// <summary>
        /// Non-owning form: the base is given only the upcast pointer.
        /// </summary>
        internal SlabEdgeTypeProxy(global::EdgeSlabAttr* @object): base((global::SweepHostAttr*) @object)
        {
        }
    }
}
