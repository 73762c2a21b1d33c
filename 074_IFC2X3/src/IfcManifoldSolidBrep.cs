/*
 * Holds one closed shell as the outer boundary of a solid and writes it as a single-reference STEP
 * record; the faceted B-rep classes also write Outer first.
 */
namespace IFC2X3
{
	public class IfcManifoldSolidBrep : IFC2X3.IfcSolidModel  {

		[EbInstanceModel.ImmediateAttribute]
		public IfcClosedShell Outer;

		public IfcManifoldSolidBrep() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(Outer == null)
			{
				p21File.Write("$");
			}
			else if(Outer.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write("#" + Outer.EIN);
			}
			p21File.Write(")");
		}
	}
}
