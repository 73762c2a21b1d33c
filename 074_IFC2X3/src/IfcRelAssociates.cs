/*
 * Adds the RelatedObjects list to the inherited root attributes and writes the resulting five
 * fields as a single Part 21 record.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
	 public class IfcRelAssociates : IfcRelationship
	 {
		   public IfcRelAssociates() : base() {}
		   /// <summary>
		   /// This list is always written through its own WriteToP21 and never as $ or *, so it
		   /// must be non-null before serialization.
		   /// </summary>
		   [ImmediateAttribute]
		   public List<IfcRoot> RelatedObjects;
			public override void WriteToP21(StreamWriter p21File)
			{
				// The record name comes from GetType. A subclass that does not override this
				// method would therefore still emit its own name, but followed by only these five
				// fields.
				p21File.Write(GetType().Name.ToUpper());p21File.Write("(");if(GlobalId == null) { p21File.Write("$"); } else if(GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);p21File.Write(",");if(OwnerHistory == null) { p21File.Write("$"); } else if(OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());p21File.Write(",");if(Name == null) { p21File.Write("$"); } else if(Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);p21File.Write(",");if(Description == null) { p21File.Write("$"); } else if(Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);p21File.Write(",");RelatedObjects.WriteToP21(p21File);p21File.Write(")");
			}
	 }
}
