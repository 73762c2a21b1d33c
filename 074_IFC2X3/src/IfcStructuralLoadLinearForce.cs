/*
 * Holds a static load spread along a line, made of three force components and three moment
 * components plus the inherited Name. WriteToP21 writes the upper-cased type name and then seven
 * values in order: Name, forces X, Y, Z, then moments X, Y, Z. Each value becomes '$' when null,
 * '*' when derived, or otherwise its own inline text, with commas between them.
 */
namespace IFC2X3
{
	using System;
	using System.IO;
	using EbInstanceModel;

	public class IfcStructuralLoadLinearForce: IfcStructuralLoadStatic
	{
		
		/// <summary>
		/// Forces take attributes 1–3 and moments 4–6, so a load with only a Z force set writes
		/// IFCSTRUCTURALLOADLINEARFORCE($,$,$,v,$,$,$), where v is the Z force's own text.
		/// </summary>
		[ImmediateAttribute]
		public IfcLinearForceMeasure LinearForceX;
		[ImmediateAttribute]
		public IfcLinearForceMeasure LinearForceY;
		[ImmediateAttribute]
		public IfcLinearForceMeasure LinearForceZ;
		[ImmediateAttribute]
		public IfcLinearMomentMeasure LinearMomentX;
		[ImmediateAttribute]
		public IfcLinearMomentMeasure LinearMomentY;
		[ImmediateAttribute]
		public IfcLinearMomentMeasure LinearMomentZ;
		public IfcStructuralLoadLinearForce() : base () { }

		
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
			// Name is attribute 0 from the inherited load chain; all seven values here are written
			// inline, and none is a '#' reference.
			p21File.Write(",");

			//attribute 1
			if (this.LinearForceX == null) p21File.Write("$");
			else if (this.LinearForceX.IsDerived) p21File.Write("*");
			else {this.LinearForceX.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 2
			if (this.LinearForceY == null) p21File.Write("$");
			else if (this.LinearForceY.IsDerived) p21File.Write("*");
			else {this.LinearForceY.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 3
			if (this.LinearForceZ == null) p21File.Write("$");
			else if (this.LinearForceZ.IsDerived) p21File.Write("*");
			else {this.LinearForceZ.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 4
			if (this.LinearMomentX == null) p21File.Write("$");
			else if (this.LinearMomentX.IsDerived) p21File.Write("*");
			else {this.LinearMomentX.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 5
			if (this.LinearMomentY == null) p21File.Write("$");
			else if (this.LinearMomentY.IsDerived) p21File.Write("*");
			else {this.LinearMomentY.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 6
			if (this.LinearMomentZ == null) p21File.Write("$");
			else if (this.LinearMomentZ.IsDerived) p21File.Write("*");
			else {this.LinearMomentZ.WriteToP21(p21File);}

			//end attribute list
			//write end
			p21File.Write(")");
		}
	}
}
