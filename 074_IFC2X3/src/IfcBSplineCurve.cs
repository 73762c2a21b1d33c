/*
 * Writes a B-spline curve record with five values in order: Degree, ControlPointsList, CurveForm,
 * ClosedCurve and SelfIntersect. IfcBoundedCurve contributes no values, so nothing precedes
 * Degree. The scalar values write themselves, while the control point list is handed whole to its
 * own WriteToP21.
 */
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;
namespace IFC2X3
{
	public partial class IfcBSplineCurve : IfcBoundedCurve
	{

		[EbInstanceModel.ImmediateAttribute]
		public  EbInstanceModel.INTEGER Degree;
			
		/// <summary>
		/// This list field is emitted through the list's own WriteToP21 rather than through the
		/// per-field null/derived pattern used for the other values.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute]
		public  System.Collections.Generic.List<IfcCartesianPoint> ControlPointsList;
			
		[EbInstanceModel.ImmediateAttribute]
		public  IfcBSplineCurveForm CurveForm;
			
		[EbInstanceModel.ImmediateAttribute]
		public  EbInstanceModel.LOGICAL ClosedCurve;
			
		[EbInstanceModel.ImmediateAttribute]
		public  EbInstanceModel.LOGICAL SelfIntersect;
						
		public IfcBSplineCurve() : base()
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
			// Unlike the other four values there is no '$' or '*' branch here, so the list's own
			// writer decides the whole token.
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
