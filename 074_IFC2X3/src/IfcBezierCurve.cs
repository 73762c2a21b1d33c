/*
 * Writes a Bezier curve record with the same five values, in the same order, as the B-spline curve
 * writer. The only difference is the type name taken from GetType, which yields IFCBEZIERCURVE.
 */
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
	public partial class IfcBezierCurve : IfcBSplineCurve
	{
						
		public IfcBezierCurve() : base()
		{}  
		
		#region Exposed Operations
		#endregion
						
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");				
			if (this.Degree == null)
				p21File.Write("$");
			else if(this.Degree.IsDerived )
				p21File.Write("*");
			else
				Degree.WriteToP21(p21File);			
			p21File.Write(",");				
			// The control points go through the list's WriteToP21 with no null or derived check,
			// as in the base curve writer.
			this.ControlPointsList.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.CurveForm == null)
				p21File.Write("$");
			else if(this.CurveForm.IsDerived )
				p21File.Write("*");
			else
				CurveForm.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.ClosedCurve == null)
				p21File.Write("$");
			else if(this.ClosedCurve.IsDerived )
				p21File.Write("*");
			else
				ClosedCurve.WriteToP21(p21File);			
			p21File.Write(",");				
			if (this.SelfIntersect == null)
				p21File.Write("$");
			else if(this.SelfIntersect.IsDerived )
				p21File.Write("*");
			else
				SelfIntersect.WriteToP21(p21File);			
			p21File.Write(")");
		}

	}
}
