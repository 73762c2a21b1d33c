/*
 * Writes a B-rep with voids as the outer shell reference followed by the list of void shells. It
 * derives from the manifold B-rep, not from the faceted one.
 */
using System.Collections.Generic;

namespace IFC2X3
{
	public class IfcFacetedBrepWithVoids : IFC2X3.IfcManifoldSolidBrep  {

		[EbInstanceModel.ImmediateAttribute]
		public List<IfcClosedShell> Voids;

		public IfcFacetedBrepWithVoids() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(Outer == null)
			{
				p21File.Write("$");
			}
			else if(Outer.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write("#" + Outer.EIN);
			}
			p21File.Write(",");
			// Void shells go through the shared list writer.
			EbInstanceModel.ListExtensions.WriteToP21( Voids, p21File);
			p21File.Write(")");
		}
	}
}
