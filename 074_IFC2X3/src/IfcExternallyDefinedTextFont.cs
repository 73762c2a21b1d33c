/*
 * Serializes an externally defined text font reference into one STEP entity record; the method
 * writes no semicolon, instance label or line break of its own.
 */
namespace IFC2X3
{
	public class IfcExternallyDefinedTextFont : IFC2X3.IfcExternalReference  {
		public IfcExternallyDefinedTextFont() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			// Output is appended at the writer's current position, so any instance label must
			// already be written before this call.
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
