/*
 * Serializes an externally defined hatch style as one ISO 10303-21 (STEP) entity record. It writes
 * the upper-cased runtime type name, then Location, ItemReference and Name inside parentheses,
 * separated by commas.
 */
namespace IFC2X3
{
	public class IfcExternallyDefinedHatchStyle : IFC2X3.IfcExternalReference  {
		public IfcExternallyDefinedHatchStyle() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Each optional attribute follows one rule: null becomes $ (unset), a derived value
			// becomes *, and anything else writes itself.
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
