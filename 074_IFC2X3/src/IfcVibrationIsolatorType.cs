/*
 * Serializes an IfcVibrationIsolatorType as a ten-attribute Part 21 record. The nine inherited
 * type attributes come first, with $ for null, * for derived and a #EIN reference for
 * OwnerHistory, and the class's own PredefinedType closes the list. Field order must match the
 * record's positional order exactly.
 */
namespace IFC2X3
{
	using EbInstanceModel;
	public class IfcVibrationIsolatorType : IfcDiscreteAccessoryType
	{
		/// <summary>
		/// PredefinedType is the one attribute this class adds beyond its parent and is written as
		/// the tenth value.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcVibrationIsolatorTypeEnum PredefinedType;

		public IfcVibrationIsolatorType() : base() {}

		/// <exclude />
		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			// For this class the upper-cased runtime name is IFCVIBRATIONISOLATORTYPE.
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
			// These collections are written with no $ or * fallback, so both must be non-null
			// before this method runs.
			this.HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");
			this.RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");
			if (this.Tag == null) p21File.Write("$"); else if (this.Tag.IsDerived) p21File.Write("*"); else this.Tag.WriteToP21(p21File);
			p21File.Write(",");
			if (this.ElementType == null) p21File.Write("$"); else if (this.ElementType.IsDerived) p21File.Write("*"); else this.ElementType.WriteToP21(p21File);
			p21File.Write(",");
			// A null PredefinedType yields ,$) at the end of the record.
			if (this.PredefinedType == null) p21File.Write("$"); else if (this.PredefinedType.IsDerived) p21File.Write("*"); else this.PredefinedType.WriteToP21(p21File);
			p21File.Write(")");
		}
	
	} // end IfcVibrationIsolatorType
} // end namespace
