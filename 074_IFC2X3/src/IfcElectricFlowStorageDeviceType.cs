#pragma warning disable 1591

namespace IFC2X3
{
	using System;

	using System.IO ;
	using EbInstanceModel;


	/// <summary>
	/// An electric flow storage device type. It writes ten inherited type attributes and then
	/// PredefinedType, eleven values.
	/// </summary>
	public class IfcElectricFlowStorageDeviceType : IfcFlowStorageDeviceType 
	{
	
		#region Attributes
		[ImmediateAttribute()] public IfcElectricFlowStorageDeviceTypeEnum PredefinedType ;
		#endregion Attributes
		

		#region Accessor Methods
		#endregion Accessor Methods


		#region constructors
		public IfcElectricFlowStorageDeviceType() : base() {} 
		#endregion constructors
		
		
		#region File I/O operations
		


		/// <summary>
		/// The sequence matches IfcElectricApplianceType: GlobalId through ElementType, then
		/// PredefinedType. Only the declared enum type of PredefinedType differs.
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
			if (ApplicableOccurrence == null)
				p21File.Write("$");
			else if (ApplicableOccurrence.IsDerived)
				p21File.Write("*");
			else
				ApplicableOccurrence.WriteToP21(p21File);

			p21File.Write(",");

			// handle attributes in the base classes
			HasPropertySets.WriteToP21(p21File);

			p21File.Write(",");

			// handle attributes in the base classes
			RepresentationMaps.WriteToP21(p21File);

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
			if (ElementType == null)
				p21File.Write("$");
			else if (ElementType.IsDerived)
				p21File.Write("*");
			else
				ElementType.WriteToP21(p21File);

			p21File.Write(",");			

			// handle attributes in this class
			if (PredefinedType == null)
				p21File.Write("$");
			else if (this.PredefinedType.IsDerived)
				p21File.Write("*");
			else
				this.PredefinedType.WriteToP21(p21File);					
			

			p21File.Write(")");			

		} // end WriteToP21
		#endregion File I/O operations
	
	} // end IfcElectricFlowStorageDeviceType
} // end namespace

#pragma warning restore 1591
