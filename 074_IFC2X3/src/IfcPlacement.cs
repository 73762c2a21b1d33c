/*
 * Writes a placement record containing only Location, as '#' plus its EIN, '$' when null or '*'
 * when derived. Subclasses override this writer to append their own values.
 */
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
	public partial class IfcPlacement : IfcGeometricRepresentationItem
	{

		[EbInstanceModel.ImmediateAttribute]
		public  IfcCartesianPoint Location;
						
		public IfcPlacement() : base()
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
			p21File.Write(")");
		}

	}
}
