/*
 * Writes port connection geometry as a Part 21 record. It contains two axis-placement selects,
 * tested through their Value, followed by ProfileOfPort.
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcConnectionPortGeometry : IfcConnectionGeometry
	{
		[Immediate ]		public IfcAxis2Placement LocationAtRelatingElement;
		[Immediate ]		public IfcAxis2Placement LocationAtRelatedElement;
		[Immediate ]		public IfcProfileDef ProfileOfPort;


		public IfcConnectionPortGeometry() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// An empty placement select prints $ and a derived one prints *. Otherwise the select
			// writes its own value.
			if(LocationAtRelatingElement.Value == null) p21File.Write("$");
			else if(LocationAtRelatingElement.Value.IsDerived) p21File.Write("*");
			else LocationAtRelatingElement.WriteToP21(p21File);
			p21File.Write(",");
			if(LocationAtRelatedElement.Value == null) p21File.Write("$");
			else if(LocationAtRelatedElement.Value.IsDerived) p21File.Write("*");
			else LocationAtRelatedElement.WriteToP21(p21File);
			p21File.Write(",");
			// ProfileOfPort is an entity, so it is written by instance number: EIN 42 gives #42. A
			// null profile gives $.
			if(ProfileOfPort == null) p21File.Write("$");
			else if(ProfileOfPort.IsDerived) p21File.Write("*");
			else p21File.Write("#" + ProfileOfPort.EIN.ToString());
			p21File.Write(")");
		}

	}
}
