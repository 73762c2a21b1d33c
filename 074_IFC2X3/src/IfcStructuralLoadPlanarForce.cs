/*
 * Holds a static load spread over a surface as three force components plus the inherited Name, and
 * writes it as a Part 21 entity body. WriteToP21 writes the type name, then Name and forces X, Y,
 * Z in that order; each is '$' if null, '*' if derived, and otherwise inline.
 */
namespace IFC2X3
{
	using System;
	using System.IO;
	using EbInstanceModel;

	public class IfcStructuralLoadPlanarForce: IfcStructuralLoadStatic
	{
		
		[ImmediateAttribute]
		public IfcPlanarForceMeasure PlanarForceX;
		[ImmediateAttribute]
		public IfcPlanarForceMeasure PlanarForceY;
		[ImmediateAttribute]
		public IfcPlanarForceMeasure PlanarForceZ;
		public IfcStructuralLoadPlanarForce() : base () { }

		
		/// <summary>
		/// With nothing set, the output is IFCSTRUCTURALLOADPLANARFORCE($,$,$,$).
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)//override
		{
			//type
			p21File.Write(this.GetType().Name.ToUpper());

			//write start
			p21File.Write("(");

			//write out attribute list
			//attribute 0
			if (this.Name == null) p21File.Write("$");
			else if (this.Name.IsDerived) p21File.Write("*");
			else {this.Name.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 1
			if (this.PlanarForceX == null) p21File.Write("$");
			else if (this.PlanarForceX.IsDerived) p21File.Write("*");
			else {this.PlanarForceX.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 2
			if (this.PlanarForceY == null) p21File.Write("$");
			else if (this.PlanarForceY.IsDerived) p21File.Write("*");
			else {this.PlanarForceY.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 3
			if (this.PlanarForceZ == null) p21File.Write("$");
			else if (this.PlanarForceZ.IsDerived) p21File.Write("*");
			else {this.PlanarForceZ.WriteToP21(p21File);}

			//end attribute list
			//write end
			p21File.Write(")");
		}
	}
}
