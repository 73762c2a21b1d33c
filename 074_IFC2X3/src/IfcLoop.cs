/*
 * Writes a bare topological loop as a Part 21 record with an empty attribute list, such as
 * IFCLOOP().
 */
#pragma warning disable 1591

namespace IFC2X3
{
	using System;

	using System.IO ;
	using EbInstanceModel;


	public class IfcLoop : IfcTopologicalRepresentationItem 
	{
	
		#region Attributes
		#endregion Attributes
		

		#region Accessor Methods
		#endregion Accessor Methods


		#region constructors
		public IfcLoop() : base() {} 
		#endregion constructors
		
		
		#region File I/O operations
		


		public override void WriteToP21(StreamWriter p21File)
		{

			
			// GetType returns the runtime type even when called through base, so the written name
			// is always that of the actual instance.
			p21File.Write(base.GetType().Name.ToUpper());
				
			p21File.Write("(");

			p21File.Write(")");			

		} // end WriteToP21
		#endregion File I/O operations
	
	} // end IfcLoop
} // end namespace

#pragma warning restore 1591
