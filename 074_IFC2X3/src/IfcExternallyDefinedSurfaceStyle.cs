/*
 * Writes an externally defined surface style as a STEP record with the same three positional
 * attributes as the hatch style, so a reader matches them by position, not by name.
 */
namespace IFC2X3
{
	public class IfcExternallyDefinedSurfaceStyle : IFC2X3.IfcExternalReference  {
		public IfcExternallyDefinedSurfaceStyle() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			// GetType() returns the runtime type, so a subclass without its own override would
			// still emit its own upper-cased name.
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
