/*
 * Serializes a constraint association as a Part 21 record. It writes the five inherited
 * attributes, then Intent, then RelatingConstraint, giving seven fields in that fixed order.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	 public class IfcRelAssociatesConstraint : IfcRelAssociates
	 {
		   public IfcRelAssociatesConstraint() : base() {}
		   /// <summary>
		   /// This label is written as the sixth field through its own WriteToP21. It writes $ when
		   /// null and * when IsDerived is set.
		   /// </summary>
		   [ImmediateAttribute]
		   public IfcLabel Intent;
		   /// <summary>
		   /// This is an entity reference written as the seventh field. It appears as # plus its
		   /// EIN, for example #7 for EIN 7, or as $ when null.
		   /// </summary>
		   [ImmediateAttribute]
		   public IfcConstraint RelatingConstraint;
			public override void WriteToP21(StreamWriter p21File)
			{
				// Intent must be written before RelatingConstraint. If the two writes were
				// swapped, the label and the reference would land in each other's positions in the
				// record.
				p21File.Write(GetType().Name.ToUpper());p21File.Write("(");if(GlobalId == null) { p21File.Write("$"); } else if(GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);p21File.Write(",");if(OwnerHistory == null) { p21File.Write("$"); } else if(OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());p21File.Write(",");if(Name == null) { p21File.Write("$"); } else if(Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);p21File.Write(",");if(Description == null) { p21File.Write("$"); } else if(Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);p21File.Write(",");RelatedObjects.WriteToP21(p21File);p21File.Write(",");if(Intent == null) { p21File.Write("$"); } else if(Intent.IsDerived) p21File.Write("*"); else Intent.WriteToP21(p21File);p21File.Write(",");if(RelatingConstraint == null) { p21File.Write("$"); } else if(RelatingConstraint.IsDerived) p21File.Write("*"); else p21File.Write("#" + RelatingConstraint.EIN.ToString());p21File.Write(")");
			}
	 }
}
