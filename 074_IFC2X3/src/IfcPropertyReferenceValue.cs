/*
 * Holds a property that names a usage and points at a referenced object, and writes it as one STEP
 * Part 21 entity instance. WriteToP21 writes the upper-cased class name, then the inherited Name
 * and Description, then UsageName and PropertyReference, in that fixed positional order.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
	#region Entity

	public class IfcPropertyReferenceValue : IfcSimpleProperty
	{
		#region Attributes

		[Immediate]
		public IfcLabel UsageName;

		[Immediate]
		public IfcObjectReferenceSelect PropertyReference;
		#endregion

		public IfcPropertyReferenceValue()
		{
		}

		#region Write STEP p21
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(GetType().Name.ToUpper()); p21File.Write("(");
			if (Name == null) p21File.Write("$");
			else if (Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Description == null) p21File.Write("$");
			else if (Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			if (UsageName == null) p21File.Write("$");
			else if (UsageName.IsDerived) p21File.Write("*");
			else UsageName.WriteToP21(p21File);
			p21File.Write(",");
			// PropertyReference is a select wrapper, so the unset and derived checks read its
			// Value, and the wrapper itself is dereferenced even when nothing is set.
			if (PropertyReference.Value == null) p21File.Write("$");
			else if (PropertyReference.Value.IsDerived) p21File.Write("*");
			else PropertyReference.WriteToP21(p21File);
			p21File.Write(")");
		}
		#endregion
	}
	#endregion
}
