/*
 * Writes a face as a STEP record that holds only its list of bounds.
 */
using System.Collections.Generic;

namespace IFC2X3
{
	public class IfcFace : IFC2X3.IfcTopologicalRepresentationItem  {

		[EbInstanceModel.ImmediateAttribute]
		public List<IfcFaceBound> Bounds;

		public IfcFace() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// The list goes straight to the shared list writer, skipping the null and derived
			// checks.
			EbInstanceModel.ListExtensions.WriteToP21( Bounds, p21File);
			p21File.Write(")");
		}
	}
}
