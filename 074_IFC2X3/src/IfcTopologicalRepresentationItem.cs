/*
 * Writes the topological item base as a Part 21 record with no attributes:
 * IFCTOPOLOGICALREPRESENTATIONITEM().
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcTopologicalRepresentationItem : IfcRepresentationItem
	{

		public IfcTopologicalRepresentationItem() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			p21File.Write(")");
		}

	}
}
