#pragma warning disable 1591

namespace IFC2X3
{
    using EbInstanceModel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    
    /// <summary>
    /// Base address entity; postal and telecom subtypes repeat these three attributes at the head
    /// of their own lines.
    /// </summary>
    public class IfcAddress : P21Instance
	{
		#region Attributes
		/// <summary>
		/// The purpose served by the address, if an explicit enumeration has been provided.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcAddressTypeEnum Purpose; //IfcAddressTypeEnum
		/// <summary>
		/// Descriptive text for the address.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcText Description; // IfcText
		/// <summary>
		/// The purpose served by the address, when not provided explicitly within the Purpose enumeration.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel UserDefinedPurpose; // IfcLabel

		#endregion

		#region Reverse Properties
		/// <summary>
/// The ifcPerson for which ifcAddress has been provided.
		/// </summary>
		[EbInstanceModel.InverseAttribute()]
		public List<IfcPerson> OfPerson;
		/// <summary>
/// The ifcOrganization for which ifcAddress has been provided.
		/// </summary>
		[EbInstanceModel.InverseAttribute()]
		public List<IfcOrganization> OfOrganization;

		#endregion

		#region Constructors

		/// <summary>
		/// OfPerson and OfOrganization are inverse attributes and are never written; only the three
		/// immediate attributes appear in the line.
		/// </summary>
		public IfcAddress() : base() {} 
		#endregion

		#region Methods

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// Purpose is written before Description and UserDefinedPurpose follows, matching
			// schema order rather than the pairing of the two purpose fields.
			if(Purpose == null)
				p21File.Write("$");
			else if (Purpose.IsDerived)
				p21File.Write("*");
			else
				Purpose.WriteToP21(p21File);
			p21File.Write(",");
			if(Description == null)
				p21File.Write("$");
			else if (Description.IsDerived)
				p21File.Write("*");
			else
				Description.WriteToP21(p21File);
			p21File.Write(",");
			if(UserDefinedPurpose == null)
				p21File.Write("$");
			else if (UserDefinedPurpose.IsDerived)
				p21File.Write("*");
			else
				UserDefinedPurpose.WriteToP21(p21File);
			// Three positions, e.g. IFCADDRESS($,'text',$) with only Description set.
			p21File.Write(")");
		}

		#endregion
	} // class
} // namespace

#pragma warning restore 1591
