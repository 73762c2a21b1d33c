/*
 * Serializes a classification association as a Part 21 record. The five inherited attributes come
 * first, and the selected classification notation is the sixth field.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	 public class IfcRelAssociatesClassification : IfcRelAssociates
	 {
		   public IfcRelAssociatesClassification() : base() {}
		   /// <summary>
		   /// This is a select wrapper. The write tests its Value rather than the wrapper, so this
		   /// field must itself be non-null. A wrapper whose Value is null gives $.
		   /// </summary>
		   [ImmediateAttribute]
		   public IfcClassificationNotationSelect RelatingClassification;
			public override void WriteToP21(StreamWriter p21File)
			{
				// The selected value is written by the wrapper's own WriteToP21 instead of as #
				// plus an EIN. Null and derived checks look through the wrapper to Value.
				p21File.Write(GetType().Name.ToUpper());p21File.Write("(");if(GlobalId == null) { p21File.Write("$"); } else if(GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);p21File.Write(",");if(OwnerHistory == null) { p21File.Write("$"); } else if(OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());p21File.Write(",");if(Name == null) { p21File.Write("$"); } else if(Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);p21File.Write(",");if(Description == null) { p21File.Write("$"); } else if(Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);p21File.Write(",");RelatedObjects.WriteToP21(p21File);p21File.Write(",");if( RelatingClassification.Value == null) { p21File.Write("$"); } else if( RelatingClassification.Value.IsDerived) p21File.Write("*"); else RelatingClassification.WriteToP21(p21File);p21File.Write(")");
			}
	 }
}
