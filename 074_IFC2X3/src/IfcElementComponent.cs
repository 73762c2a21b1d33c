/*
 * Serializes an IfcElementComponent occurrence as a Part 21 record: the upper-cased type name
 * followed by GlobalId, OwnerHistory, Name, Description, ObjectType, ObjectPlacement,
 * Representation and Tag, in that order. Each value becomes $ when null or * when derived.
 */
namespace IFC2X3
{
	public class IfcElementComponent : IfcElement
	{
		public IfcElementComponent() : base() {}

		/// <exclude />
		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			// Separators are written between attributes, never after the last one, so the record
			// closes with ) directly after Tag.
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if (this.GlobalId == null) p21File.Write("$"); else if (this.GlobalId.IsDerived) p21File.Write("*"); else this.GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if (this.OwnerHistory == null) p21File.Write("$"); else if (this.OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.OwnerHistory.EIN);
			p21File.Write(",");
			if (this.Name == null) p21File.Write("$"); else if (this.Name.IsDerived) p21File.Write("*"); else this.Name.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Description == null) p21File.Write("$"); else if (this.Description.IsDerived) p21File.Write("*"); else this.Description.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ObjectType == null) p21File.Write("$"); else if (this.ObjectType.IsDerived) p21File.Write("*"); else this.ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			// Placement and representation are written as references: an ObjectPlacement with EIN
			// 8 becomes #8.
			if (this.ObjectPlacement == null) p21File.Write("$"); else if (this.ObjectPlacement.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.ObjectPlacement.EIN);
			p21File.Write(",");
			if (this.Representation == null) p21File.Write("$"); else if (this.Representation.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Representation.EIN);
			p21File.Write(",");
			if (this.Tag == null) p21File.Write("$"); else if (this.Tag.IsDerived) p21File.Write("*"); else this.Tag.WriteToP21(p21File);
			p21File.Write(")");
		}
	
	} // end IfcElementComponent
} // end namespace
