#pragma warning disable 1591

namespace IFC2X3
{
	using System;

	using System.IO ;
	using EbInstanceModel;


	/// <summary>
	/// An electric distribution point controller. It writes eight inherited attributes, then
	/// DistributionPointFunction and UserDefinedFunction, ten values in all.
	/// </summary>
	public class IfcElectricDistributionPoint : IfcFlowController 
	{
	
		#region Attributes
		[ImmediateAttribute()] public IfcElectricDistributionPointFunctionEnum DistributionPointFunction ;
		[ImmediateAttribute()] public IfcLabel UserDefinedFunction ;
		#endregion Attributes
		

		#region Accessor Methods
		#endregion Accessor Methods


		#region constructors
		public IfcElectricDistributionPoint() : base() {} 
		#endregion constructors
		
		
		#region File I/O operations
		


		/// <summary>
		/// Inherited attributes come first in base-class order, then the two declared here. The
		/// comma between each pair keeps their positions.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{

			
			// The runtime class name is uppercased for the keyword, for example
			// IFCELECTRICDISTRIBUTIONPOINT.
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

			// handle attributes in this class
			if (DistributionPointFunction == null)
				p21File.Write("$");
			else if (this.DistributionPointFunction.IsDerived)
				p21File.Write("*");
			else
				this.DistributionPointFunction.WriteToP21(p21File);					
			
			// The separator must stay between the two attributes of this class, or
			// UserDefinedFunction would run into the enumeration value.
			p21File.Write(",");
			

			// handle attributes in this class
			if (UserDefinedFunction == null)
				p21File.Write("$");
			else if (this.UserDefinedFunction.IsDerived)
				p21File.Write("*");
			else
				this.UserDefinedFunction.WriteToP21(p21File);					
			

			p21File.Write(")");			

		} // end WriteToP21
		#endregion File I/O operations
	
	} // end IfcElectricDistributionPoint
} // end namespace

#pragma warning restore 1591
