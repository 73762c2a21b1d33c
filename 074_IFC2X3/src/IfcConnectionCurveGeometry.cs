/*
 * Writes curve-based connection geometry as a Part 21 record with two select-typed fields, in this
 * order: the curve on the relating element, then the curve on the related element.
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcConnectionCurveGeometry : IfcConnectionGeometry
	{
		[Immediate ]		public IfcCurveOrEdgeCurve CurveOnRelatingElement;
		[Immediate ]		public IfcCurveOrEdgeCurve CurveOnRelatedElement;


		public IfcConnectionCurveGeometry() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Prints $ when the select holds nothing and * when the held value is derived.
			// Otherwise the select writes itself.
			if(CurveOnRelatingElement.Value == null) p21File.Write("$");
			else if(CurveOnRelatingElement.Value.IsDerived) p21File.Write("*");
			else CurveOnRelatingElement.WriteToP21(p21File);
			p21File.Write(",");
			if(CurveOnRelatedElement.Value == null) p21File.Write("$");
			else if(CurveOnRelatedElement.Value.IsDerived) p21File.Write("*");
			else CurveOnRelatedElement.WriteToP21(p21File);
			p21File.Write(")");
		}

	}
}
