/*
 * Writes this relationship as one STEP Part 21 record: the uppercased runtime type name, then
 * seven comma-separated attributes in parentheses. All seven fields are inherited from
 * IfcRelAssignsToControl and its ancestors.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	 public class IfcRelAssignsToProjectOrder : IfcRelAssignsToControl
	 {
		   public IfcRelAssignsToProjectOrder() : base() {}
			public override void WriteToP21(StreamWriter p21File)
			{
				// Each optional field follows one rule: null writes $, IsDerived writes *, and
				// otherwise the value writes itself. Entity references are written as # plus their
				// EIN, so an OwnerHistory with EIN 12 becomes #12. RelatedObjects has no null test
				// and must be set before this call.
				p21File.Write(GetType().Name.ToUpper());p21File.Write("(");if(GlobalId == null) { p21File.Write("$"); } else if(GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);p21File.Write(",");if(OwnerHistory == null) { p21File.Write("$"); } else if(OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());p21File.Write(",");if(Name == null) { p21File.Write("$"); } else if(Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);p21File.Write(",");if(Description == null) { p21File.Write("$"); } else if(Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);p21File.Write(",");RelatedObjects.WriteToP21(p21File);p21File.Write(",");if(RelatedObjectsType == null) { p21File.Write("$"); } else if(RelatedObjectsType.IsDerived) p21File.Write("*"); else RelatedObjectsType.WriteToP21(p21File);p21File.Write(",");if(RelatingControl == null) { p21File.Write("$"); } else if(RelatingControl.IsDerived) p21File.Write("*"); else p21File.Write("#" + RelatingControl.EIN.ToString());p21File.Write(")");
			}
	 }
}
