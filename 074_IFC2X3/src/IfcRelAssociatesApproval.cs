/*
 * Serializes an association to an approval as a Part 21 record: the five inherited attributes
 * first, then RelatingApproval as the sixth field.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	 public class IfcRelAssociatesApproval : IfcRelAssociates
	 {
		   public IfcRelAssociatesApproval() : base() {}
		   /// <summary>
		   /// This is an entity reference. It is written as # plus its EIN, so an approval with EIN
		   /// 40 appears as #40. It is written as $ when null.
		   /// </summary>
		   [ImmediateAttribute]
		   public IfcApproval RelatingApproval;
			public override void WriteToP21(StreamWriter p21File)
			{
				// The order of writes fixes the field positions in the record. Reordering them
				// would shift every later attribute, and RelatedObjects must be non-null because
				// it is written without a test.
				p21File.Write(GetType().Name.ToUpper());p21File.Write("(");if(GlobalId == null) { p21File.Write("$"); } else if(GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);p21File.Write(",");if(OwnerHistory == null) { p21File.Write("$"); } else if(OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());p21File.Write(",");if(Name == null) { p21File.Write("$"); } else if(Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);p21File.Write(",");if(Description == null) { p21File.Write("$"); } else if(Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);p21File.Write(",");RelatedObjects.WriteToP21(p21File);p21File.Write(",");if(RelatingApproval == null) { p21File.Write("$"); } else if(RelatingApproval.IsDerived) p21File.Write("*"); else p21File.Write("#" + RelatingApproval.EIN.ToString());p21File.Write(")");
			}
	 }
}
