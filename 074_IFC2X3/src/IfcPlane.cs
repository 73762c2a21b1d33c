using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	/// <summary>
	/// Writes the single inherited Position value under the keyword IFCPLANE. It adds no field to
	/// the elementary surface.
	/// </summary>
	public class IfcPlane : IfcElementarySurface
	{
		public IfcPlane() {}
		public override void WriteToP21(StreamWriter p21File)
		{
   			p21File.Write( GetType().Name.ToUpper() );
   			p21File.Write("(");
   			// Position is written as a "#" link to the placement's record number. A null Position
   			// gives "$".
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
