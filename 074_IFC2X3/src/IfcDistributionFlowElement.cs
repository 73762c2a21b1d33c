/*
 * Writes an IfcDistributionFlowElement as a Part 21 record of eight explicit attributes following
 * its upper-cased type name. Inverse relationships held by the class are not part of the output.
 * Each attribute resolves to $ for null, * for derived, an inline value, or a #EIN reference to
 * another instance.
 */
namespace IFC2X3
{
	public class IfcDistributionFlowElement : IfcDistributionElement
	{
		/// <summary>
		/// HasControlElements is marked inverse and the method below never writes it, so changing
		/// this list has no effect on the text written for this instance.
		/// </summary>
		[EbInstanceModel.InverseAttribute()]
		public System.Collections.Generic.List<IfcRelFlowControlElements> HasControlElements;

		public IfcDistributionFlowElement() : base() {}

		/// <exclude />
		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			// Because the name comes from the runtime type, a subclass that relies on this method
			// still prints its own class name.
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
			if (this.ObjectPlacement == null) p21File.Write("$"); else if (this.ObjectPlacement.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.ObjectPlacement.EIN);
			p21File.Write(",");
			if (this.Representation == null) p21File.Write("$"); else if (this.Representation.IsDerived) p21File.Write("*"); else p21File.Write("#" + this.Representation.EIN);
			p21File.Write(",");
			if (this.Tag == null) p21File.Write("$"); else if (this.Tag.IsDerived) p21File.Write("*"); else this.Tag.WriteToP21(p21File);
			p21File.Write(")");
		}
	
	} // end IfcDistributionFlowElement
} // end namespace
