/*
 * Builds change types from the host's static element getters, each wrapped in a new
 * ChangeTypeAdapter, and combines two into one.
 */
using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
	public class ChangeTypeFactoryAdapter : IChangeTypeFactory
	{
		public IChangeType ElementDeletion() =>
			new ChangeTypeAdapter(global::Autodesk.Revit.DB.Element.GetChangeTypeElementDeletion());
		public IChangeType ElementAddition() =>
			new ChangeTypeAdapter(global::Autodesk.Revit.DB.Element.GetChangeTypeElementAddition());
		public IChangeType ElementAny() =>
			new ChangeTypeAdapter(global::Autodesk.Revit.DB.Element.GetChangeTypeAny());

		/// <summary>
		/// Both arguments must be ChangeTypeAdapter instances; any other IChangeType makes the cast
		/// throw InvalidCastException, and null throws NullReferenceException.
		/// </summary>
		public IChangeType Concatenate(IChangeType first, IChangeType second) =>
			new ChangeTypeAdapter(global::Autodesk.Revit.DB.ChangeType.ConcatenateChangeTypes(
				((ChangeTypeAdapter)first).NativeChangeType,
				((ChangeTypeAdapter)second).NativeChangeType));
	}
}
