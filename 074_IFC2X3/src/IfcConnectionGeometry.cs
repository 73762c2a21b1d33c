/*
 * Writes the base connection geometry as a Part 21 record with an empty attribute list:
 * IFCCONNECTIONGEOMETRY().
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcConnectionGeometry : P21Instance
	{

		public IfcConnectionGeometry() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			p21File.Write(")");
		}

	}
}
