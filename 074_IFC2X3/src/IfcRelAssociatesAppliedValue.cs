/*
 * Serializes an association to an applied value as a Part 21 record. The five inherited attributes
 * are written first, and RelatingAppliedValue is appended as the sixth field.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	 public class IfcRelAssociatesAppliedValue : IfcRelAssociates
	 {
		   public IfcRelAssociatesAppliedValue() : base() {}
		   /// <summary>
		   /// This is an entity reference. On output it becomes # followed by its EIN, * when
		   /// IsDerived is set, or $ when null.
		   /// </summary>
		   [ImmediateAttribute]
		   public IfcAppliedValue RelatingAppliedValue;
			public override void WriteToP21(StreamWriter p21File)
			{
				// Fields are written in declaration order from the root class down and separated
				// by commas. The output opens with IFCRELASSOCIATESAPPLIEDVALUE( and closes after
				// the sixth field, with no terminator or newline.
				p21File.Write(GetType().Name.ToUpper());p21File.Write("(");if(GlobalId == null) { p21File.Write("$"); } else if(GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);p21File.Write(",");if(OwnerHistory == null) { p21File.Write("$"); } else if(OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());p21File.Write(",");if(Name == null) { p21File.Write("$"); } else if(Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);p21File.Write(",");if(Description == null) { p21File.Write("$"); } else if(Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);p21File.Write(",");RelatedObjects.WriteToP21(p21File);p21File.Write(",");if(RelatingAppliedValue == null) { p21File.Write("$"); } else if(RelatingAppliedValue.IsDerived) p21File.Write("*"); else p21File.Write("#" + RelatingAppliedValue.EIN.ToString());p21File.Write(")");
			}
	 }
}
