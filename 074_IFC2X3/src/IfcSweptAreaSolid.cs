/*
 * Holds a profile and a 3D placement, both entity references, and writes them as #EIN values in a
 * two-attribute STEP record; the extruded solid writes the same two first.
 */
namespace IFC2X3
{
	public class IfcSweptAreaSolid : IFC2X3.IfcSolidModel  {

		[EbInstanceModel.ImmediateAttribute]
		public IfcProfileDef SweptArea;
		[EbInstanceModel.ImmediateAttribute]
		public IfcAxis2Placement3D Position;

		public IfcSweptAreaSolid() : base() { }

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
				// With SweptArea EIN 4 and Position EIN 9, the output is IFCSWEPTAREASOLID(#4,#9).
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
			p21File.Write(")");
		}
	}
}
