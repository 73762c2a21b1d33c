/*
 * Writes point-based connection geometry as a Part 21 record with two select-typed fields: the
 * point on the relating element first, then the point on the related element.
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcConnectionPointGeometry : IfcConnectionGeometry
	{
		[Immediate ]		public IfcPointOrVertexPoint PointOnRelatingElement;
		[Immediate ]		public IfcPointOrVertexPoint PointOnRelatedElement;


		public IfcConnectionPointGeometry() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// The null and derived tests look at the select's Value, so an empty select gives $
			// and a derived point gives *.
			if(PointOnRelatingElement.Value == null) p21File.Write("$");
			else if(PointOnRelatingElement.Value.IsDerived) p21File.Write("*");
			else PointOnRelatingElement.WriteToP21(p21File);
			p21File.Write(",");
			if(PointOnRelatedElement.Value == null) p21File.Write("$");
			else if(PointOnRelatedElement.Value.IsDerived) p21File.Write("*");
			else PointOnRelatedElement.WriteToP21(p21File);
			p21File.Write(")");
		}

	}
}
