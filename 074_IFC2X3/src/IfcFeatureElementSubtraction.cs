#pragma warning disable 1591

namespace IFC2X3
{
	using System;

	using System.IO ;
	using EbInstanceModel;


	/// <summary>
	/// A subtraction feature such as an opening. VoidsElements is an inverse attribute, so it is
	/// never written to the record.
	/// </summary>
	public class IfcFeatureElementSubtraction : IfcFeatureElement 
	{
	
		#region Attributes
		[InverseAttribute()] public IfcRelVoidsElement VoidsElements ;
		#endregion Attributes
		

		#region Accessor Methods
		#endregion Accessor Methods


		#region constructors
		public IfcFeatureElementSubtraction() : base() {} 
		#endregion constructors
		
		
		#region File I/O operations
		


		/// <summary>
		/// Eight attributes are written, from GlobalId through Tag. VoidsElements is left out
		/// because inverse relations are not stored in the record.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{

			
			// The keyword comes from the runtime type, so a subclass that does not override this
			// method writes its own name with these eight attributes.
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

			// The comma before Tag is the last separator. Tag closes the record with no trailing
			// comma.
			p21File.Write(",");			

			// handle attributes in the base classes
			if (Tag == null)
				p21File.Write("$");
			else if (this.Tag.IsDerived)
				p21File.Write("*");
			else
				this.Tag.WriteToP21(p21File);					
			

			p21File.Write(")");			

		} // end WriteToP21
		#endregion File I/O operations
	
	} // end IfcFeatureElementSubtraction
} // end namespace

#pragma warning restore 1591
