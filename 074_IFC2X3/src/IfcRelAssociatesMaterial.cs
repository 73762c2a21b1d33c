/*
 * Serializes a material association as a Part 21 record: the five inherited attributes, then the
 * selected material as the sixth field.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	 public class IfcRelAssociatesMaterial : IfcRelAssociates
	 {
		   public IfcRelAssociatesMaterial() : base() {}
		   /// <summary>
		   /// This is a select wrapper. The write inspects Value rather than the field itself, so
		   /// this field must be assigned, even if only with an empty Value.
		   /// </summary>
		   [ImmediateAttribute]
		   public IfcMaterialSelect RelatingMaterial;
			public override void WriteToP21(StreamWriter p21File)
			{
				// The output takes the form IFCRELASSOCIATESMATERIAL(g,o,n,d,r,m). Here m is $, *,
				// or whatever the wrapper writes for its selected value.
				p21File.Write(GetType().Name.ToUpper());p21File.Write("(");if(GlobalId == null) { p21File.Write("$"); } else if(GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);p21File.Write(",");if(OwnerHistory == null) { p21File.Write("$"); } else if(OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());p21File.Write(",");if(Name == null) { p21File.Write("$"); } else if(Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);p21File.Write(",");if(Description == null) { p21File.Write("$"); } else if(Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);p21File.Write(",");RelatedObjects.WriteToP21(p21File);p21File.Write(",");if( RelatingMaterial.Value == null) { p21File.Write("$"); } else if( RelatingMaterial.Value.IsDerived) p21File.Write("*"); else RelatingMaterial.WriteToP21(p21File);p21File.Write(")");
			}
	 }
}
