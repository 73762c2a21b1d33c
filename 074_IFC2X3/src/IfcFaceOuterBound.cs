/*
 * Writes an outer face bound with exactly the attributes of its base, Bound then Orientation.
 */
namespace IFC2X3
{
	public class IfcFaceOuterBound : IFC2X3.IfcFaceBound  {

		public IfcFaceOuterBound() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			// GetType() yields the runtime type, so the name written is IFCFACEOUTERBOUND; a loop
			// with EIN 7 and derived Orientation gives IFCFACEOUTERBOUND(#7,*).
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
