using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB.Structure
{
/// <summary>
/// The reinforcement data of a rebar; ownership and release are those of ReinforcementDataProxy.
/// </summary>
internal class RebarReinforcementDataProxy : ReinforcementDataProxy
{
	internal unsafe RebarReinforcementDataProxy(global::RebarReinforcementData* @object, [MarshalAs(UnmanagedType.U1)] bool owned) : base((global::ReinforcementData*)@object, owned)
	{
	}
}
}
