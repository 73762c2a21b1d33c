/*
 * Writes an IfcElementComponentType as a nine-attribute Part 21 record, in the positional order
 * GlobalId, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets,
 * RepresentationMaps, Tag, ElementType. Optional values fall back to $ or *. OwnerHistory is
 * written as a #EIN reference.
 */
namespace IFC2X3
{
	using EbInstanceModel;
	public class IfcElementComponentType : IfcElementType
	{
		public IfcElementComponentType() : base() {}

		/// <exclude />
		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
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
			// ApplicableOccurrence sits in the fifth position, where occurrence classes place
			// ObjectType instead.
			if (this.ApplicableOccurrence == null) p21File.Write("$"); else if (this.ApplicableOccurrence.IsDerived) p21File.Write("*"); else this.ApplicableOccurrence.WriteToP21(p21File);
			p21File.Write(",");
			// Neither collection is checked for null, so each must be set before this method runs.
			this.HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");
			this.RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Tag == null) p21File.Write("$"); else if (this.Tag.IsDerived) p21File.Write("*"); else this.Tag.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ElementType == null) p21File.Write("$"); else if (this.ElementType.IsDerived) p21File.Write("*"); else this.ElementType.WriteToP21(p21File);
			p21File.Write(")");
		}
	
	} // end IfcElementComponentType
} // end namespace
