#pragma warning disable 1591

namespace IFC2X3
{
    using EbInstanceModel;
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Type of an actuator. In the general sense, this is for devices that converts the energy of one type to another.
    /// </summary>
    /// <remarks>
    /// Definition from IAI: The ifcActuatorType handles handle all kind of actuator types that perform some action upon instruction given by a control system.
    /// </remarks>
    public class IfcActuatorType : IfcDistributionControlElementType
	{
		#region Attributes
		/// <summary>
		/// Identifies the PredefinedType from the IfcActuatorTypeEnum that is associated with the instance of the type.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcActuatorTypeEnum PredefinedType;

		#endregion

		#region Constructors

		/// <summary>
		/// Writes the ten IfcDistributionControlElementType positions followed by PredefinedType.
		/// </summary>
		public IfcActuatorType() : base() {} 
		#endregion

		#region Methods

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(GlobalId == null)
				p21File.Write("$");
			else if (GlobalId.IsDerived)
				p21File.Write("*");
			else
				GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if(OwnerHistory == null)
				p21File.Write("$");
			else if (OwnerHistory.IsDerived)
				p21File.Write("*");
			else
				p21File.Write("#" + OwnerHistory.EIN);
			p21File.Write(",");
			if(Name == null)
				p21File.Write("$");
			else if (Name.IsDerived)
				p21File.Write("*");
			else
				Name.WriteToP21(p21File);
			p21File.Write(",");
			if(Description == null)
				p21File.Write("$");
			else if (Description.IsDerived)
				p21File.Write("*");
			else
				Description.WriteToP21(p21File);
			p21File.Write(",");
			if(ApplicableOccurrence == null)
				p21File.Write("$");
			else if (ApplicableOccurrence.IsDerived)
				p21File.Write("*");
			else
				ApplicableOccurrence.WriteToP21(p21File);
			p21File.Write(",");
			// Aggregate attributes have no null or "*" branch; the list writes its own form, so
			// HasPropertySets must be non-null here or this line throws.
			this.HasPropertySets.WriteToP21(p21File);
			p21File.Write(",");
			// RepresentationMaps must likewise be non-null before writing.
			this.RepresentationMaps.WriteToP21(p21File);
			p21File.Write(",");
			if(Tag == null)
				p21File.Write("$");
			else if (Tag.IsDerived)
				p21File.Write("*");
			else
				Tag.WriteToP21(p21File);
			p21File.Write(",");
			if(ElementType == null)
				p21File.Write("$");
			else if (ElementType.IsDerived)
				p21File.Write("*");
			else
				ElementType.WriteToP21(p21File);
			p21File.Write(",");
			// PredefinedType closes the line as the eleventh attribute, after ElementType.
			if(PredefinedType == null)
				p21File.Write("$");
			else if (PredefinedType.IsDerived)
				p21File.Write("*");
			else
				PredefinedType.WriteToP21(p21File);
			// Eleven attributes separated by ten commas; the position count must match the schema
			// entity.
			p21File.Write(")");
		}

		#endregion
	} // class
} // namespace

#pragma warning restore 1591
