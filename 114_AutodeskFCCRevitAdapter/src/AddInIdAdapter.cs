/*
 * Wraps a host add-in id for the abstraction layer; NativeId exposes it only within this assembly.
 */
using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
	public class AddInIdAdapter : IAddInId
	{
		internal global::Autodesk.Revit.DB.AddInId NativeId { get; }

		public AddInIdAdapter(global::Autodesk.Revit.DB.AddInId nativeId)
		{
			NativeId = nativeId;
		}
	}
}
