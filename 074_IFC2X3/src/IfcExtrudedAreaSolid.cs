/*
 * Adds a direction and a positive length to the swept-area solid fields and writes all four in one
 * STEP record. Inherited attributes come first, since readers match attributes by position.
 */
namespace IFC2X3
{
	public class IfcExtrudedAreaSolid : IFC2X3.IfcSweptAreaSolid  {

		/// <summary>
		/// A referenced entity, serialized as #EIN rather than inline.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute]
		public IfcDirection ExtrudedDirection;
		[EbInstanceModel.ImmediateAttribute]
		public IfcPositiveLengthMeasure Depth;

		public IfcExtrudedAreaSolid() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(SweptArea == null)
			{
				p21File.Write("$");
			}
			else if(SweptArea.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				// Entity references become #EIN. For example, SweptArea EIN 12, Position null,
				// ExtrudedDirection EIN 5 and Depth derived give IFCEXTRUDEDAREASOLID(#12,$,#5,*).
				p21File.Write("#" + SweptArea.EIN);
			}
			p21File.Write(",");
			if(Position == null)
			{
				p21File.Write("$");
			}
			else if(Position.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write("#" + Position.EIN);
			}
			p21File.Write(",");
			if(ExtrudedDirection == null)
			{
				p21File.Write("$");
			}
			else if(ExtrudedDirection.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write("#" + ExtrudedDirection.EIN);
			}
			p21File.Write(",");
			if(Depth == null)
			{
				p21File.Write("$");
			}
			else if(Depth.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Depth.WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
}
