/*
 * Describes a linear structural action whose load varies along its extent, and writes it as a Part
 * 21 entity body with fourteen positional attributes. WriteToP21 writes the upper-cased runtime
 * type name and attributes 0–11 from inherited fields. It then writes the two fields declared
 * here: a '#' reference to the varying location and the list of subsequent loads. Each scalar or
 * reference attribute becomes '$' when null and '*' when derived; the list is handed whole to its
 * own writer.
 */
namespace IFC2X3
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using EbInstanceModel;

	public class IfcStructuralLinearActionVarying: IfcStructuralLinearAction
	{
		
		/// <summary>
		/// Written as attribute 12, as a reference: '#' followed by its EIN, so EIN 40 gives #40.
		/// </summary>
		[ImmediateAttribute]
		public IfcShapeAspect VaryingAppliedLoadLocation;
		/// <summary>
		/// Written as attribute 13, the last, with no comma after it.
		/// </summary>
		[ImmediateAttribute]
		public List<IfcStructuralLoad> SubsequentAppliedLoads;
		public IfcStructuralLinearActionVarying() : base () { }

		
		/// <summary>
		/// Attributes 0–11 come from the inherited chain and must stay in the order shown, because
		/// a Part 21 reader matches values by position.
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
			p21File.Write(",");

			//attribute 7
			if (this.AppliedLoad == null) p21File.Write("$");
			else if (this.AppliedLoad.IsDerived) p21File.Write("*");
			else {p21File.Write("#");p21File.Write(this.AppliedLoad.EIN);}
			// AppliedLoad, and CausedBy at position 10, are written as '#'+EIN references;
			// GlobalOrLocal, DestabilizingLoad and ProjectedOrTrue are written inline by their own
			// WriteToP21.
			p21File.Write(",");

			//attribute 8
			if (this.GlobalOrLocal == null) p21File.Write("$");
			else if (this.GlobalOrLocal.IsDerived) p21File.Write("*");
			else {this.GlobalOrLocal.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 9
			if (this.DestabilizingLoad == null) p21File.Write("$");
			else if (this.DestabilizingLoad.IsDerived) p21File.Write("*");
			else {this.DestabilizingLoad.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 10
			if (this.CausedBy == null) p21File.Write("$");
			else if (this.CausedBy.IsDerived) p21File.Write("*");
			else {p21File.Write("#");p21File.Write(this.CausedBy.EIN);}
			p21File.Write(",");

			//attribute 11
			if (this.ProjectedOrTrue == null) p21File.Write("$");
			else if (this.ProjectedOrTrue.IsDerived) p21File.Write("*");
			else {this.ProjectedOrTrue.WriteToP21(p21File);}
			p21File.Write(",");

			//attribute 12
			if (this.VaryingAppliedLoadLocation == null) p21File.Write("$");
			else if (this.VaryingAppliedLoadLocation.IsDerived) p21File.Write("*");
			else {p21File.Write("#");p21File.Write(this.VaryingAppliedLoadLocation.EIN);}
			// This comma comes before the final attribute. Unlike attributes 0–12, the list is
			// passed straight to a WriteToP21 that takes it and the writer, so this method picks
			// no '$' or '*' for it.
			p21File.Write(",");

			//attribute 13
			this.SubsequentAppliedLoads.WriteToP21(p21File);

			//end attribute list
			//write end
			p21File.Write(")");
		}
	}
}
