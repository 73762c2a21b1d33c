/*
 * Serializes a document association as a Part 21 record: the five inherited attributes, then the
 * selected document as the sixth field.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	 public class IfcRelAssociatesDocument : IfcRelAssociates
	 {
		   public IfcRelAssociatesDocument() : base() {}
		   /// <summary>
		   /// This is a select wrapper, and only its Value is checked for null or derived state.
		   /// The wrapper itself must exist before WriteToP21 is called.
		   /// </summary>
		   [ImmediateAttribute]
		   public IfcDocumentSelect RelatingDocument;
			public override void WriteToP21(StreamWriter p21File)
			{
				// When Value is set and not derived, the wrapper writes the chosen document item
				// itself rather than a # reference built here. Otherwise the field becomes $ or *.
				p21File.Write(GetType().Name.ToUpper());p21File.Write("(");if(GlobalId == null) { p21File.Write("$"); } else if(GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);p21File.Write(",");if(OwnerHistory == null) { p21File.Write("$"); } else if(OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());p21File.Write(",");if(Name == null) { p21File.Write("$"); } else if(Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);p21File.Write(",");if(Description == null) { p21File.Write("$"); } else if(Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);p21File.Write(",");RelatedObjects.WriteToP21(p21File);p21File.Write(",");if( RelatingDocument.Value == null) { p21File.Write("$"); } else if( RelatingDocument.Value.IsDerived) p21File.Write("*"); else RelatingDocument.WriteToP21(p21File);p21File.Write(")");
			}
	 }
}
