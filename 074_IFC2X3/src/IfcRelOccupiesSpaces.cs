/*
 * Serializes an actor-assignment relationship as a Part 21 record with eight fields. These are the
 * four root attributes, RelatedObjects, RelatedObjectsType, RelatingActor and ActingRole, all
 * inherited from IfcRelAssignsToActor.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	 public class IfcRelOccupiesSpaces : IfcRelAssignsToActor
	 {
		   public IfcRelOccupiesSpaces() : base() {}
			public override void WriteToP21(StreamWriter p21File)
			{
				// RelatedObjectsType is a value and writes itself, while RelatingActor and
				// ActingRole are entity references written as # plus their EIN. With actor EIN 3
				// and a null role, the record ends ,#3,$). Each optional field becomes $ when null
				// and * when IsDerived is set.
				p21File.Write(GetType().Name.ToUpper());p21File.Write("(");if(GlobalId == null) { p21File.Write("$"); } else if(GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);p21File.Write(",");if(OwnerHistory == null) { p21File.Write("$"); } else if(OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + OwnerHistory.EIN.ToString());p21File.Write(",");if(Name == null) { p21File.Write("$"); } else if(Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);p21File.Write(",");if(Description == null) { p21File.Write("$"); } else if(Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);p21File.Write(",");RelatedObjects.WriteToP21(p21File);p21File.Write(",");if(RelatedObjectsType == null) { p21File.Write("$"); } else if(RelatedObjectsType.IsDerived) p21File.Write("*"); else RelatedObjectsType.WriteToP21(p21File);p21File.Write(",");if(RelatingActor == null) { p21File.Write("$"); } else if(RelatingActor.IsDerived) p21File.Write("*"); else p21File.Write("#" + RelatingActor.EIN.ToString());p21File.Write(",");if(ActingRole == null) { p21File.Write("$"); } else if(ActingRole.IsDerived) p21File.Write("*"); else p21File.Write("#" + ActingRole.EIN.ToString());p21File.Write(")");
			}
	 }
}
