/*
 * Writes this surface as one Part 21 instance: the upper-cased class name, then its single
 * Position attribute in parentheses.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	public class IfcElementarySurface : IfcSurface
	{
		[ImmediateAttribute]
		public IfcAxis2Placement3D Position;
		public IfcElementarySurface() {}
		public override void WriteToP21(StreamWriter p21File)
		{
   			// GetType gives the runtime class, so a subclass using this method writes its own
   			// name.
   			p21File.Write( GetType().Name.ToUpper() );
   			p21File.Write("(");
   			// Null writes $, derived writes *, otherwise # plus Position's EIN.
   			if (Position == null)
   				p21File.Write("$");
// Start of EInstanceAttributeExpression_entity definition： Position:IfcAxis2Placement3D [0:1]
   			else if (Position.IsDerived)
   				p21File.Write("*");
   			else
   				p21File.Write("#"+Position.EIN.ToString()); //not a header entity
// End of EInstanceAttributeExpression_entity definition： Position:IfcAxis2Placement3D [0:1]
   			p21File.Write(")");
		}
	}
}
