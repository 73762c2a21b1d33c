/*
 * Models a structural connection over a surface and writes it as a Part 21 entity body with eight
 * attributes: the seven shared object attributes plus AppliedCondition from the base. The class
 * declares no fields of its own, and its WriteToP21 reads only inherited ones. Each is written as
 * '$' if null, '*' if derived, or otherwise as its value or a '#' reference.
 */
namespace IFC2X3
{
	using System;
	using System.IO;
	using EbInstanceModel;

	public class IfcStructuralSurfaceConnection: IfcStructuralConnection
	{
		
		public IfcStructuralSurfaceConnection() : base () { }

		
		/// <summary>
		/// The type name is taken at runtime and upper-cased, which gives
		/// IFCSTRUCTURALSURFACECONNECTION for this class.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)//override
		{
			//type
			p21File.Write(this.GetType().Name.ToUpper());

			//write start
			p21File.Write("(");

			//write out attribute list
			//attribute 0
			if (this.GlobalId == null) p21File.Write("$");
			else if (this.GlobalId.IsDerived) p21File.Write("*");
			else {this.GlobalId.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 1
			if (this.OwnerHistory == null) p21File.Write("$");
			else if (this.OwnerHistory.IsDerived) p21File.Write("*");
			else {p21File.Write("#");p21File.Write(this.OwnerHistory.EIN);}
			p21File.Write(",");

			//attribute 2
			if (this.Name == null) p21File.Write("$");
			else if (this.Name.IsDerived) p21File.Write("*");
			else {this.Name.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 3
			if (this.Description == null) p21File.Write("$");
			else if (this.Description.IsDerived) p21File.Write("*");
			else {this.Description.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 4
			if (this.ObjectType == null) p21File.Write("$");
			else if (this.ObjectType.IsDerived) p21File.Write("*");
			else {this.ObjectType.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 5
			if (this.ObjectPlacement == null) p21File.Write("$");
			else if (this.ObjectPlacement.IsDerived) p21File.Write("*");
			else {p21File.Write("#");p21File.Write(this.ObjectPlacement.EIN);}
			p21File.Write(",");

			//attribute 6
			if (this.Representation == null) p21File.Write("$");
			else if (this.Representation.IsDerived) p21File.Write("*");
			else {p21File.Write("#");p21File.Write(this.Representation.EIN);}
			// AppliedCondition is attribute 7 and the last one. It is written as a reference, so
			// EIN 9 yields #9, and no comma follows it before the closing parenthesis.
			p21File.Write(",");

			//attribute 7
			if (this.AppliedCondition == null) p21File.Write("$");
			else if (this.AppliedCondition.IsDerived) p21File.Write("*");
			else {p21File.Write("#");p21File.Write(this.AppliedCondition.EIN);}

			//end attribute list
			//write end
			p21File.Write(")");
		}
	}
}
