/*
 * Writes an edge that reuses another edge with a direction flag as one Part 21 record. It writes
 * the inherited EdgeStart and EdgeEnd, then EdgeElement as a #EIN reference, then Orientation
 * through its own method. Null attributes become $ and derived ones become *.
 */
#pragma warning disable 1591

namespace IFC2X3
{
	using System;

	using System.IO ;
	using EbInstanceModel;


	public class IfcOrientedEdge : IfcEdge 
	{
	
		#region Attributes
		/// <summary>
		/// Written by instance number only, never inlined.
		/// </summary>
		[ImmediateAttribute()] public IfcEdge EdgeElement ;
		[ImmediateAttribute()] public BOOLEAN Orientation ;
		#endregion Attributes
		

		#region Accessor Methods
		#endregion Accessor Methods


		#region constructors
		public IfcOrientedEdge() : base() {} 
		#endregion constructors
		
		
		#region File I/O operations
		


		public override void WriteToP21(StreamWriter p21File)
		{

			
			p21File.Write(base.GetType().Name.ToUpper());
				
			// Attributes must stay in inherited-then-own order, because readers match values by
			// position, and swapping two writes shifts every later field.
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
			if (EdgeElement == null)
				p21File.Write("$");
			else if (this.EdgeElement.IsDerived)
				p21File.Write("*");
			else
				p21File.Write(("#" + EdgeElement.EIN));
											
			
			// With start EIN 3, end EIN 4 and element EIN 9, the text so far is
			// IFCORIENTEDEDGE(#3,#4,#9, before Orientation is written.
			p21File.Write(",");
			

			// handle attributes in this class
			if (Orientation == null)
				p21File.Write("$");
			else if (this.Orientation.IsDerived)
				p21File.Write("*");
			else
				this.Orientation.WriteToP21(p21File);					
			

			p21File.Write(")");			

		} // end WriteToP21
		#endregion File I/O operations
	
	} // end IfcOrientedEdge
} // end namespace

#pragma warning restore 1591
