/*
 * Writes an axis placement record: the type name, then Location and Axis. Both are instance
 * references written as '#' plus EIN, with '$' for null and '*' for derived.
 */
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
	public partial class IfcAxis1Placement : IfcPlacement
	{

		[EbInstanceModel.ImmediateAttribute]
		public  IfcDirection Axis;
						
		public IfcAxis1Placement() : base()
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
			// Axis comes after the inherited Location, matching the base-first attribute order.
			if (this.Axis == null)
				p21File.Write("$");
			else if(this.Axis.IsDerived )
				p21File.Write("*");
			else
				p21File.Write("#" + Axis.EIN);			
			p21File.Write(")");
		}

	}
}
