/*
 * Holds a named set of properties and writes it as a STEP Part 21 instance. Its attributes follow
 * the inherited order GlobalId, OwnerHistory, Name and Description, then HasProperties.
 */
using EbInstanceModel;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3
{
	#region Entity

	public class IfcPropertySet : IfcPropertySetDefinition
	{
		#region Attributes

		[Immediate]
		public List<IfcProperty> HasProperties;
		#endregion

		public IfcPropertySet()
		{
		}

		#region Write STEP p21
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(GetType().Name.ToUpper()); p21File.Write("(");
			if (GlobalId == null) p21File.Write("$");
			else if (GlobalId.IsDerived) p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if (OwnerHistory == null) p21File.Write("$");
			else if (OwnerHistory.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OwnerHistory.EIN);
			p21File.Write(",");
			if (Name == null) p21File.Write("$");
			else if (Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Description == null) p21File.Write("$");
			else if (Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			// The property list has no $ or * branch and always goes through its own WriteToP21.
			HasProperties.WriteToP21(p21File);
			p21File.Write(")");
		}
		#endregion
	}
	#endregion
}
