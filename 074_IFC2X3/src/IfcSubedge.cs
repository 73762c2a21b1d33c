/*
 * Writes an edge that lies within a parent edge as a Part 21 record of three references. These are
 * the inherited EdgeStart and EdgeEnd, then ParentEdge, each written as $ when null, * when
 * derived, or #EIN.
 */
#pragma warning disable 1591

namespace IFC2X3
{
	using System;

	using System.IO ;
	using EbInstanceModel;


	public class IfcSubedge : IfcEdge 
	{
	
		#region Attributes
		[ImmediateAttribute()] public IfcEdge ParentEdge ;
		#endregion Attributes
		

		#region Accessor Methods
		#endregion Accessor Methods


		#region constructors
		public IfcSubedge() : base() {} 
		#endregion constructors
		
		
		#region File I/O operations
		


		public override void WriteToP21(StreamWriter p21File)
		{

			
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

			// ParentEdge is the last attribute, so no comma follows it; for start EIN 1, end EIN 2
			// and parent EIN 8 the output is IFCSUBEDGE(#1,#2,#8).
			p21File.Write(",");

			// handle attributes in this class
			if (ParentEdge == null)
				p21File.Write("$");
			else if (this.ParentEdge.IsDerived)
				p21File.Write("*");
			else
				p21File.Write(("#" + ParentEdge.EIN));			

			// Only the type name and the attribute list are written, and nothing here adds an
			// instance number or a terminator.
			p21File.Write(")");			

		} // end WriteToP21
		#endregion File I/O operations
	
	} // end IfcSubedge
} // end namespace

#pragma warning restore 1591
