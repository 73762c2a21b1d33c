#pragma warning disable 1591

namespace IFC2X3
{
	using System;

	using System.IO ;
	using EbInstanceModel;


	/// <summary>
	/// An edge feature with a Radius. It writes the nine inherited attributes and then Radius, ten
	/// values in all.
	/// </summary>
	public class IfcRoundedEdgeFeature : IfcEdgeFeature 
	{
	
		#region Attributes
		[ImmediateAttribute()] public IfcPositiveLengthMeasure Radius ;
		#endregion Attributes
		

		#region Accessor Methods
		#endregion Accessor Methods


		#region constructors
		public IfcRoundedEdgeFeature() : base() {} 
		#endregion constructors
		
		
		#region File I/O operations
		


		/// <summary>
		/// Positions are fixed: GlobalId, OwnerHistory, Name, Description, ObjectType,
		/// ObjectPlacement, Representation, Tag, FeatureLength, Radius. A record with any value
		/// missing or reordered is read wrongly.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{

			
			p21File.Write(base.GetType().Name.ToUpper());
				
			p21File.Write("(");

			// handle attributes in the base classes
			if (GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived)
				p21File.Write("*");
			else
				GlobalId.WriteToP21(p21File);

			p21File.Write(",");

			// handle attributes in the base classes
			if (OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + OwnerHistory.EIN.ToString());

			p21File.Write(",");

			// handle attributes in the base classes
			if (Name == null)
				p21File.Write("$");
			else if (Name.IsDerived)
				p21File.Write("*");
			else
				Name.WriteToP21(p21File);

			p21File.Write(",");

			// handle attributes in the base classes
			if (Description == null)
				p21File.Write("$");
			else if (Description.IsDerived)
				p21File.Write("*");
			else
				Description.WriteToP21(p21File);

			p21File.Write(",");

			// handle attributes in the base classes
			if (ObjectType == null)
				p21File.Write("$");
			else if (ObjectType.IsDerived)
				p21File.Write("*");
			else
				ObjectType.WriteToP21(p21File);

			p21File.Write(",");

			// handle attributes in the base classes
			if (ObjectPlacement == null)
				p21File.Write("$");
			else if (ObjectPlacement.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + ObjectPlacement.EIN.ToString());

			p21File.Write(",");

			// handle attributes in the base classes
			if (Representation == null)
				p21File.Write("$");
			else if (Representation.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + Representation.EIN.ToString());

			p21File.Write(",");

			// handle attributes in the base classes
			if (Tag == null)
				p21File.Write("$");
			else if (Tag.IsDerived)
				p21File.Write("*");
			else
				Tag.WriteToP21(p21File);

			p21File.Write(",");

			// handle attributes in the base classes
			if (FeatureLength == null)
				p21File.Write("$");
			else if (FeatureLength.IsDerived)
				p21File.Write("*");
			else
				FeatureLength.WriteToP21(p21File);

			p21File.Write(",");			

			// handle attributes in this class
			if (Radius == null)
				p21File.Write("$");
			else if (this.Radius.IsDerived)
				p21File.Write("*");
			else
				this.Radius.WriteToP21(p21File);					
			

			p21File.Write(")");			

		} // end WriteToP21
		#endregion File I/O operations
	
	} // end IfcRoundedEdgeFeature
} // end namespace

#pragma warning restore 1591
