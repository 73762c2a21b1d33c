/*
 * Writes a 2D placement record with the inherited Location followed by RefDirection. Each is a
 * reference written as '#' plus its EIN, or '$' when null, or '*' when derived.
 */
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
	public partial class IfcAxis2Placement2D : IfcPlacement
	{

		[EbInstanceModel.ImmediateAttribute]
		public  IfcDirection RefDirection;
						
		public IfcAxis2Placement2D() : base()
		{}  
		
		#region Exposed Operations
		#endregion
						
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");				
			if (this.Location == null)
				p21File.Write("$");
			else if(this.Location.IsDerived )
				p21File.Write("*");
			else
				p21File.Write("#" + Location.EIN);			
			p21File.Write(",");				
			// RefDirection is the second and final value, so its slot follows Location.
			if (this.RefDirection == null)
				p21File.Write("$");
			else if(this.RefDirection.IsDerived )
				p21File.Write("*");
			else
				p21File.Write("#" + RefDirection.EIN);			
			p21File.Write(")");
		}

	}
}
