using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB.Structure
{
/// <summary>
/// A rebar container element; like the other element proxies it holds no native data of its own.
/// </summary>
internal class RebarContainerProxy : ElementProxy
{
	internal unsafe RebarContainerProxy(global::RebarContainer* @object, [MarshalAs(UnmanagedType.U1)] bool owned) : base(@object, owned)
	{
	}
}
}
