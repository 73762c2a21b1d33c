/*
 * Defines the structural member base class, whose WriteToP21 writes seven inherited attributes as
 * a Part 21 entity body. The class also holds two relationship lists marked as inverse. Those
 * lists are not written; only GlobalId through Representation appear. OwnerHistory,
 * ObjectPlacement and Representation are written as '#' references, and the rest inline.
 */
namespace IFC2X3
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using EbInstanceModel;

	public class IfcStructuralMember: IfcStructuralItem
	{
		
		/// <summary>
		/// Inverse lists are left out of the attribute list that WriteToP21 writes, so adding items
		/// to them changes nothing in the output.
		/// </summary>
		[InverseAttribute]
		public List<IfcRelConnectsStructuralElement> ReferencesElement;
		[InverseAttribute]
		public List<IfcRelConnectsStructuralMember> ConnectedBy;
		public IfcStructuralMember() : base () { }

		
		/// <summary>
		/// The curve member subclasses in this document repeat these seven writes and add a comma
		/// after Representation before their own attribute; here Representation is last, so no
		/// comma follows it.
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

			//end attribute list
			//write end
			p21File.Write(")");
		}
	}
}
