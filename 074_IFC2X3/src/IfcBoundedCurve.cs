/*
 * Writes a record with no attribute values, for example IFCBOUNDEDCURVE(), since this writer adds
 * none.
 */
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
	public partial class IfcBoundedCurve : IfcCurve
	{
						
		public IfcBoundedCurve() : base()
		{}  
		
		#region Exposed Operations
		#endregion
						
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			p21File.Write(")");
		}

	}
}
