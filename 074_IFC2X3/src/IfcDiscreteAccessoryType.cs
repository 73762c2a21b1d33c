/*
 * Writes an IfcDiscreteAccessoryType as a STEP Part 21 record with nine attributes, GlobalId
 * through ElementType, each placed by position after the upper-cased runtime class name. Optional
 * values become $ when null and * when marked derived. Nested values write themselves, and
 * OwnerHistory is written as a #EIN reference.
 */
namespace IFC2X3
{
	using EbInstanceModel;
	public class IfcDiscreteAccessoryType : IfcElementComponentType
	{
		public IfcDiscreteAccessoryType() : base() {}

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
			if (this.ApplicableOccurrence == null) p21File.Write("$"); else if (this.ApplicableOccurrence.IsDerived) p21File.Write("*"); else this.ApplicableOccurrence.WriteToP21(p21File);
			p21File.Write(",");
			// HasPropertySets and RepresentationMaps call their own WriteToP21 with no $ or *
			// branch. Both must be non-null before this method runs, or it throws after part of
			// the record has already been written to the stream.
			this.HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");
			this.RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Tag == null) p21File.Write("$"); else if (this.Tag.IsDerived) p21File.Write("*"); else this.Tag.WriteToP21(p21File);
			p21File.Write(",");
			// ElementType closes the list because this class adds no attribute of its own.
			if (this.ElementType == null) p21File.Write("$"); else if (this.ElementType.IsDerived) p21File.Write("*"); else this.ElementType.WriteToP21(p21File);
			p21File.Write(")");
		}
	
	} // end IfcDiscreteAccessoryType
} // end namespace
