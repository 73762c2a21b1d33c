/*
 * Writes a faceted B-rep as a one-attribute STEP record whose only value is the outer closed
 * shell, referenced as #EIN.
 */
namespace IFC2X3
{
	public class IfcFacetedBrep : IFC2X3.IfcManifoldSolidBrep  {

		public IfcFacetedBrep() : base() { }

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
