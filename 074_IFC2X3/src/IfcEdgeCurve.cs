/*
 * Writes an edge whose shape comes from a curve as one STEP Part 21 record. The record holds the
 * uppercased type name, the inherited EdgeStart and EdgeEnd, then EdgeGeometry and SameSense,
 * comma-separated inside parentheses. Each attribute becomes $ when null, * when flagged derived,
 * #EIN for an entity reference, or the value's own text.
 */
#pragma warning disable 1591

namespace IFC2X3
{
	using System;

	using System.IO ;
	using EbInstanceModel;


	public class IfcEdgeCurve : IfcEdge 
	{
	
		#region Attributes
		/// <summary>
		/// Written as a reference to the curve's EIN, never inlined into this record.
		/// </summary>
		[ImmediateAttribute()] public IfcCurve EdgeGeometry ;
		[ImmediateAttribute()] public BOOLEAN SameSense ;
		#endregion Attributes
		

		#region Accessor Methods
		#endregion Accessor Methods


		#region constructors
		public IfcEdgeCurve() : base() {} 
		#endregion constructors
		
		
		#region File I/O operations
		


		public override void WriteToP21(StreamWriter p21File)
		{

			
			// For start EIN 5, end EIN 6 and curve EIN 7, the record begins IFCEDGECURVE(#5,#6,#7,
			// and SameSense then writes its own text before the closing parenthesis.
			p21File.Write(base.GetType().Name.ToUpper());
				
			p21File.Write("(");

			// handle attributes in the base classes
			if (EdgeStart == null)
				p21File.Write("$");
			else if (EdgeStart.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + EdgeStart.EIN.ToString());

			p21File.Write(",");

			// handle attributes in the base classes
			if (EdgeEnd == null)
				p21File.Write("$");
			else if (EdgeEnd.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + EdgeEnd.EIN.ToString());

			p21File.Write(",");

			// handle attributes in this class
			if (EdgeGeometry == null)
				p21File.Write("$");
			else if (this.EdgeGeometry.IsDerived)
				p21File.Write("*");
			else
				p21File.Write(("#" + EdgeGeometry.EIN));
											
			
			p21File.Write(",");
			

			// handle attributes in this class
			if (SameSense == null)
				p21File.Write("$");
			else if (this.SameSense.IsDerived)
				p21File.Write("*");
			else
				this.SameSense.WriteToP21(p21File);					
			

			p21File.Write(")");			

		} // end WriteToP21
		#endregion File I/O operations
	
	} // end IfcEdgeCurve
} // end namespace

#pragma warning restore 1591
