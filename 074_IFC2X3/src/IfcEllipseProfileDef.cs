using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// Writes five values: the profile type, the profile name and the position from the parent,
	/// then the two semi-axes declared here.
	/// </summary>
	public class IfcEllipseProfileDef : IfcParameterizedProfileDef
	{
		[ImmediateAttribute]
		public IfcPositiveLengthMeasure SemiAxis1;
		[ImmediateAttribute]
		public IfcPositiveLengthMeasure SemiAxis2;
		public IfcEllipseProfileDef() {}
		public override void WriteToP21(StreamWriter p21File)
		{
   			p21File.Write( GetType().Name.ToUpper() );
   			p21File.Write("(");
   			if (ProfileType == null)
   				p21File.Write("$");
// Start of EReference definition： ProfileType:IfcProfileTypeEnum [0:1]
   			else if (ProfileType.IsDerived)
   				p21File.Write("*");
   			else
   				ProfileType.WriteToP21(p21File);
// End of EReference definition： ProfileType:IfcProfileTypeEnum [0:1]
   			p21File.Write(",");
   			if (ProfileName == null)
   				p21File.Write("$");
// Start of EReference definition： ProfileName:IfcLabel [0:1]
   			else if (ProfileName.IsDerived)
   				p21File.Write("*");
   			else
   				ProfileName.WriteToP21(p21File);
// End of EReference definition： ProfileName:IfcLabel [0:1]
   			p21File.Write(",");
   			// Only Position is a link to another record. The other four values write themselves
   			// inline.
   			if (Position == null)
   				p21File.Write("$");
// Start of EInstanceAttributeExpression_entity definition： Position:IfcAxis2Placement2D [0:1]
   			else if (Position.IsDerived)
   				p21File.Write("*");
   			else
   				p21File.Write("#"+Position.EIN.ToString()); //not a header entity
// End of EInstanceAttributeExpression_entity definition： Position:IfcAxis2Placement2D [0:1]
   			p21File.Write(",");
   			// The semi-axes are written in declaration order, and swapping them swaps the two axes
   			// for any reader. Each one is "$" when null.
   			if (SemiAxis1 == null)
   				p21File.Write("$");
// Start of EReference definition： SemiAxis1:IfcPositiveLengthMeasure [0:1]
   			else if (SemiAxis1.IsDerived)
   				p21File.Write("*");
   			else
   				SemiAxis1.WriteToP21(p21File);
// End of EReference definition： SemiAxis1:IfcPositiveLengthMeasure [0:1]
   			p21File.Write(",");
   			if (SemiAxis2 == null)
   				p21File.Write("$");
// Start of EReference definition： SemiAxis2:IfcPositiveLengthMeasure [0:1]
   			else if (SemiAxis2.IsDerived)
   				p21File.Write("*");
   			else
   				SemiAxis2.WriteToP21(p21File);
// End of EReference definition： SemiAxis2:IfcPositiveLengthMeasure [0:1]
   			p21File.Write(")");
		}
	}
}
