/*
 * Writes one composite-curve segment as a positional STEP Part 21 record. The record is the
 * upper-cased type name, then Transition, SameSense and ParentCurve in that order. Each field
 * prints $ when null, * when derived, or otherwise its value.
 */
using System;
using System.Collections.Generic;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcCompositeCurveSegment : IfcGeometricRepresentationItem
	{
		[Immediate ]		public IfcTransitionCode Transition;
		[Immediate ]		public BOOLEAN SameSense;
		[Immediate ]		public IfcCurve ParentCurve;
		/// <summary>
		/// This inverse list is not written by WriteToP21, so it never appears in the record.
		/// </summary>
		[Inverse ]		public List<IfcCompositeCurve> UsingCurves;


		public IfcCompositeCurveSegment() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(Transition == null) p21File.Write("$");
			else if(Transition.IsDerived) p21File.Write("*");
			else Transition.WriteToP21(p21File);
			p21File.Write(",");
			if(SameSense == null) p21File.Write("$");
			else if(SameSense.IsDerived) p21File.Write("*");
			else SameSense.WriteToP21(p21File);
			p21File.Write(",");
			if(ParentCurve == null) p21File.Write("$");
			else if(ParentCurve.IsDerived) p21File.Write("*");
			else p21File.Write("#" + ParentCurve.EIN.ToString());
			p21File.Write(")");
		}

	}
}
