/*
 * Emits an externally defined symbol record in P21 form; with Location, ItemReference and Name all
 * null, the output is IFCEXTERNALLYDEFINEDSYMBOL($,$,$).
 */
namespace IFC2X3
{
	public class IfcExternallyDefinedSymbol : IFC2X3.IfcExternalReference  {
		public IfcExternallyDefinedSymbol() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(Location == null)
			{
				p21File.Write("$");
			}
			else if(Location.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				Location.WriteToP21(p21File);
			}
			// Commas are written between attributes unconditionally, so the record always has
			// three slots even when every value is unset.
			p21File.Write(",");
			if(ItemReference == null)
			{
				p21File.Write("$");
			}
			else if(ItemReference.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				ItemReference.WriteToP21(p21File);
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
			p21File.Write(")");
		}
	}
}
