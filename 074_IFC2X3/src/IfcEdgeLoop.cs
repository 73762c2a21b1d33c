/*
 * Writes a loop defined by a list of oriented edges as a Part 21 record whose only attribute is
 * that list.
 */
#pragma warning disable 1591

namespace IFC2X3
{
	using System;
	using System.Collections.Generic;

	using System.IO ;
	using EbInstanceModel;


	public class IfcEdgeLoop : IfcLoop 
	{
	
		#region Attributes
		[ImmediateAttribute()] public List<IfcOrientedEdge> EdgeList ;
		#endregion Attributes
		

		#region Accessor Methods
		#endregion Accessor Methods


		#region constructors
		public IfcEdgeLoop() : base() {} 
		#endregion constructors
		
		
		#region File I/O operations
		


		public override void WriteToP21(StreamWriter p21File)
		{

			
			p21File.Write(base.GetType().Name.ToUpper());
				
			p21File.Write("(");
			// The whole edge list is one aggregate attribute, and no inherited attributes come
			// before it because IfcLoop writes none.
			EdgeList.WriteToP21(p21File);
			
			p21File.Write(")");			

		} // end WriteToP21
		#endregion File I/O operations
	
	} // end IfcEdgeLoop
} // end namespace

#pragma warning restore 1591
