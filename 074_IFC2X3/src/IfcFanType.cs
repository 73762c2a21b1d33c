/*
 * Writes a fan type as a ten-attribute STEP record: the inherited identity, ownership and type
 * attributes in base order, then PredefinedType last. Among the single attributes, only
 * OwnerHistory is written as an entity reference. The two lists go to the shared list writer, and
 * the rest use their own writers.
 */
namespace IFC2X3
{
	public class IfcFanType : IFC2X3.IfcFlowMovingDeviceType  {

		[EbInstanceModel.ImmediateAttribute]
		public IfcFanTypeEnum PredefinedType;

		public IfcFanType() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(GlobalId == null)
			{
				p21File.Write("$");
			}
			else if(GlobalId.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				GlobalId.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(OwnerHistory == null)
			{
				p21File.Write("$");
			}
			else if(OwnerHistory.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				// OwnerHistory is another instance, so only its number is written, for example #3
				// for EIN 3.
				p21File.Write("#" + OwnerHistory.EIN);
			}
			p21File.Write(",");
			if(Name == null)
			{
				p21File.Write("$");
			}
			else if(Name.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Name.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(Description == null)
			{
				p21File.Write("$");
			}
			else if(Description.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Description.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(ApplicableOccurrence == null)
			{
				p21File.Write("$");
			}
			else if(ApplicableOccurrence.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				ApplicableOccurrence.WriteToP21(p21File);
			}
			p21File.Write(",");
			// Lists skip the null and derived checks here, and their handling lives entirely in
			// the list writer.
			EbInstanceModel.ListExtensions.WriteToP21( HasPropertySets, p21File);
			p21File.Write(",");
			EbInstanceModel.ListExtensions.WriteToP21( RepresentationMaps, p21File);
			p21File.Write(",");
			if(Tag == null)
			{
				p21File.Write("$");
			}
			else if(Tag.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Tag.WriteToP21(p21File);
			}
			p21File.Write(",");
			if(ElementType == null)
			{
				p21File.Write("$");
			}
			else if(ElementType.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				ElementType.WriteToP21(p21File);
			}
			p21File.Write(",");
			// PredefinedType is the only field this class adds, and it must come after all
			// inherited attributes.
			if(PredefinedType == null)
			{
				p21File.Write("$");
			}
			else if(PredefinedType.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				PredefinedType.WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
}
