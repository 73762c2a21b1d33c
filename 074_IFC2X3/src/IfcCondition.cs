/*
 * Writes a condition group as a Part 21 record. It holds only the five inherited attributes
 * GlobalId, OwnerHistory, Name, Description and ObjectType, because the class adds no fields of
 * its own.
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcCondition : IfcGroup
	{

		public IfcCondition() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			// Uses the runtime type, so an IfcCondition record starts with IFCCONDITION(.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(GlobalId == null) p21File.Write("$");
			else if(GlobalId.IsDerived) p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if(OwnerHistory == null) p21File.Write("$");
			else if(OwnerHistory.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OwnerHistory.EIN.ToString());
			p21File.Write(",");
			if(Name == null) p21File.Write("$");
			else if(Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if(Description == null) p21File.Write("$");
			else if(Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			if(ObjectType == null) p21File.Write("$");
			else if(ObjectType.IsDerived) p21File.Write("*");
			else ObjectType.WriteToP21(p21File);
			p21File.Write(")");
		}

	}
}
