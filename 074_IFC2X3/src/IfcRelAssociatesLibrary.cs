/*
 * Serializes a library association as a Part 21 record: the five inherited attributes, then the
 * selected library item as the sixth field.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	 public class IfcRelAssociatesLibrary : IfcRelAssociates
	 {
		   public IfcRelAssociatesLibrary() : base() {}
		   /// <summary>
		   /// This is a select wrapper. A null Value gives $ and a derived Value gives *, but a
		   /// null wrapper is never tested here.
		   /// </summary>
		   [ImmediateAttribute]
		   public IfcLibrarySelect RelatingLibrary;
			public override void WriteToP21(StreamWriter p21File)
			{
				// As in the other association classes, RelatedObjects is written unconditionally
				// in the fifth position. The select field then closes the record with ), and no
				// semicolon or newline is written.
				p21File.Write(GetType().Name.ToUpper());p21File.Write("(");if(GlobalId == null) { p21File.Write("$"); } else if(GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);p21File.Write(",");if(OwnerHistory == null) { p21File.Write("$"); } else if(OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());p21File.Write(",");if(Name == null) { p21File.Write("$"); } else if(Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);p21File.Write(",");if(Description == null) { p21File.Write("$"); } else if(Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);p21File.Write(",");RelatedObjects.WriteToP21(p21File);p21File.Write(",");if( RelatingLibrary.Value == null) { p21File.Write("$"); } else if( RelatingLibrary.Value.IsDerived) p21File.Write("*"); else RelatingLibrary.WriteToP21(p21File);p21File.Write(")");
			}
	 }
}
