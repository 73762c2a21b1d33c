/*
 * Extends a face with a surface reference and a sense flag. It writes the inherited bounds list
 * first, then FaceSurface as #EIN, then SameSense through its own writer.
 */
namespace IFC2X3
{
	public class IfcFaceSurface : IFC2X3.IfcFace  {

		[EbInstanceModel.ImmediateAttribute]
		public IfcSurface FaceSurface;
		[EbInstanceModel.ImmediateAttribute]
		public EbInstanceModel.BOOLEAN SameSense;

		public IfcFaceSurface() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Bounds comes from the base face and must stay first to keep the positional order of
			// the record.
			EbInstanceModel.ListExtensions.WriteToP21( Bounds, p21File);
			p21File.Write(",");
			if(FaceSurface == null)
			{
				p21File.Write("$");
			}
			else if(FaceSurface.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				p21File.Write("#" + FaceSurface.EIN);
			}
			p21File.Write(",");
			if(SameSense == null)
			{
				p21File.Write("$");
			}
			else if(SameSense.IsDerived)
			{
				p21File.Write("*");
			}
			else
			{
				SameSense.WriteToP21(p21File);
			}
			p21File.Write(")");
		}
	}
}
