/*
 * Holds window lining dimensions, namely lining depth and thickness, transom and mullion
 * thicknesses, four normalised offsets and a shape aspect, and writes them as a STEP Part 21
 * instance. The four inherited attributes come first, then the nine local ones in declared order,
 * each separated by a comma. Measures are written inline through their own WriteToP21, while the
 * owner history and the shape aspect are entity references.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
	#region Entity

	public class IfcWindowLiningProperties : IfcPropertySetDefinition
	{
		#region Attributes

		[Immediate]
		public IfcPositiveLengthMeasure LiningDepth;

		[Immediate]
		public IfcPositiveLengthMeasure LiningThickness;

		[Immediate]
		public IfcPositiveLengthMeasure TransomThickness;

		[Immediate]
		public IfcPositiveLengthMeasure MullionThickness;

		[Immediate]
		public IfcNormalisedRatioMeasure FirstTransomOffset;

		[Immediate]
		public IfcNormalisedRatioMeasure SecondTransomOffset;

		[Immediate]
		public IfcNormalisedRatioMeasure FirstMullionOffset;

		[Immediate]
		public IfcNormalisedRatioMeasure SecondMullionOffset;

		[Immediate]
		public IfcShapeAspect ShapeAspectStyle;
		#endregion

		public IfcWindowLiningProperties()
		{
		}

		#region Write STEP p21
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(GetType().Name.ToUpper()); p21File.Write("(");
			// Each attribute follows the same three-way rule: null writes $ for unset, IsDerived
			// writes *, and anything else writes the value itself.
			if (GlobalId == null) p21File.Write("$");
			else if (GlobalId.IsDerived) p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if (OwnerHistory == null) p21File.Write("$");
			else if (OwnerHistory.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OwnerHistory.EIN);
			p21File.Write(",");
			if (Name == null) p21File.Write("$");
			else if (Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Description == null) p21File.Write("$");
			else if (Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			if (LiningDepth == null) p21File.Write("$");
			else if (LiningDepth.IsDerived) p21File.Write("*");
			else LiningDepth.WriteToP21(p21File);
			p21File.Write(",");
			if (LiningThickness == null) p21File.Write("$");
			else if (LiningThickness.IsDerived) p21File.Write("*");
			else LiningThickness.WriteToP21(p21File);
			p21File.Write(",");
			if (TransomThickness == null) p21File.Write("$");
			else if (TransomThickness.IsDerived) p21File.Write("*");
			else TransomThickness.WriteToP21(p21File);
			p21File.Write(",");
			if (MullionThickness == null) p21File.Write("$");
			else if (MullionThickness.IsDerived) p21File.Write("*");
			else MullionThickness.WriteToP21(p21File);
			p21File.Write(",");
			// The offsets are written as stored, and no range check on the normalised ratios
			// happens here, so any value the measure object holds is written.
			if (FirstTransomOffset == null) p21File.Write("$");
			else if (FirstTransomOffset.IsDerived) p21File.Write("*");
			else FirstTransomOffset.WriteToP21(p21File);
			p21File.Write(",");
			if (SecondTransomOffset == null) p21File.Write("$");
			else if (SecondTransomOffset.IsDerived) p21File.Write("*");
			else SecondTransomOffset.WriteToP21(p21File);
			p21File.Write(",");
			if (FirstMullionOffset == null) p21File.Write("$");
			else if (FirstMullionOffset.IsDerived) p21File.Write("*");
			else FirstMullionOffset.WriteToP21(p21File);
			p21File.Write(",");
			if (SecondMullionOffset == null) p21File.Write("$");
			else if (SecondMullionOffset.IsDerived) p21File.Write("*");
			else SecondMullionOffset.WriteToP21(p21File);
			p21File.Write(",");
			// The shape aspect is written by reference as # plus its EIN rather than inline; for
			// example, EIN 7 gives #7.
			if (ShapeAspectStyle == null) p21File.Write("$");
			else if (ShapeAspectStyle.IsDerived) p21File.Write("*");
			else p21File.Write("#" + ShapeAspectStyle.EIN);
			// With all nine local attributes unset, the tail of the record reads $,$,$,$,$,$,$,$,$
			// before the closing parenthesis.
			p21File.Write(")");
		}
		#endregion
	}
	#endregion
}
