/*
 * Emits an IfcDistributionChamberElement as a single Part 21 record holding the same eight
 * attributes as other element occurrences, GlobalId through Tag. Instance-valued attributes are
 * written as #EIN references, simple values are written inline, and a null or derived value is
 * replaced by $ or *. Only the text from the type name to the closing parenthesis is written.
 */
namespace IFC2X3
{
	public class IfcDistributionChamberElement : IfcDistributionFlowElement
	{
		public IfcDistributionChamberElement() : base() {}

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
			if (this.ObjectType == null) p21File.Write("$"); else if (this.ObjectType.IsDerived) p21File.Write("*"); else this.ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			// ObjectPlacement and Representation follow the same reference rule as OwnerHistory.
			// Suppose GlobalId, OwnerHistory and Name are set and the rest are null: the record
			// then ends with five $ values before the closing parenthesis.
			if (this.ObjectPlacement == null) p21File.Write("$"); else if (this.ObjectPlacement.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.ObjectPlacement.EIN);
			p21File.Write(",");
			if (this.Representation == null) p21File.Write("$"); else if (this.Representation.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Representation.EIN);
			p21File.Write(",");
			if (this.Tag == null) p21File.Write("$"); else if (this.Tag.IsDerived) p21File.Write("*"); else this.Tag.WriteToP21(p21File);
			p21File.Write(")");
		}
	
	} // end IfcDistributionChamberElement
} // end namespace
