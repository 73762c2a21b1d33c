/*
 * Wraps a host change-type value; only this assembly can read it back through NativeChangeType.
 */
using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
	public class ChangeTypeAdapter : IChangeType
	{
		internal global::Autodesk.Revit.DB.ChangeType NativeChangeType { get; }

		public ChangeTypeAdapter(global::Autodesk.Revit.DB.ChangeType nativeChangeType)
		{
			NativeChangeType = nativeChangeType;
		}
	}
}
