/*
 * Pairs a loop reference with a boolean orientation and writes them as a two-attribute STEP
 * record: the loop as #EIN, the boolean through its own writer.
 */
namespace IFC2X3
{
	public class IfcFaceBound : IFC2X3.IfcTopologicalRepresentationItem  {

		[EbInstanceModel.ImmediateAttribute]
		public IfcLoop Bound;
		[EbInstanceModel.ImmediateAttribute]
		public EbInstanceModel.BOOLEAN Orientation;

		public IfcFaceBound() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(Bound == null)
			{
				p21File.Write("$");
			}
			else if(Bound.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				// Loops are separate instances, so only their number is written here, never their
				// contents.
				p21File.Write("#" + Bound.EIN);
			}
			p21File.Write(",");
			if(Orientation == null)
			{
				p21File.Write("$");
			}
			else if(Orientation.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Orientation.WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
}
