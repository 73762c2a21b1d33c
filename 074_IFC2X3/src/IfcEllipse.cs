/*
 * Writes an ellipse as a Part 21 record. The inherited Position placement comes first, tested
 * through its select Value, then the two semi-axis lengths, each printing $ if null or * if
 * derived.
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcEllipse : IfcConic
	{
		[Immediate ]		public IfcPositiveLengthMeasure SemiAxis1;
		[Immediate ]		public IfcPositiveLengthMeasure SemiAxis2;


		public IfcEllipse() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(Position.Value == null) p21File.Write("$");
			else if(Position.Value.IsDerived) p21File.Write("*");
			else Position.WriteToP21(p21File);
			p21File.Write(",");
			// SemiAxis1 and SemiAxis2 are values, so they are printed inline, not as # references.
			if(SemiAxis1 == null) p21File.Write("$");
			else if(SemiAxis1.IsDerived) p21File.Write("*");
			else SemiAxis1.WriteToP21(p21File);
			p21File.Write(",");
			if(SemiAxis2 == null) p21File.Write("$");
			else if(SemiAxis2.IsDerived) p21File.Write("*");
			else SemiAxis2.WriteToP21(p21File);
			p21File.Write(")");
		}

	}
}
