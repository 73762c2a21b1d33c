#pragma warning disable 1591

namespace IFC2X3
{
    using EbInstanceModel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    
    /// <summary>
    /// Writes the three IfcAddress positions, then its seven own attributes in declaration order.
    /// </summary>
    public class IfcPostalAddress : IfcAddress
	{
		#region Attributes
		/// <summary>
		/// An internal office location of the addressee, e.g., second floor, office 24.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel InternalLocation; // IfcLabel
		/// <summary>
/// The postal address lines to identify the addressee, e.g., Northeast Power Plant (optional 1. line) and P.O. Box 4711 (standard 2. line).
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public List<IfcLabel> AddressLines;
		/// <summary>
		/// The postal box number of the addressee.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel PostalBox; // IfcLabel
		/// <summary>
		/// Town of the postal addressee location.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel Town; // IfcLabel
		/// <summary>
		/// Region of the postal addressee location.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel Region; // IfcLabel
		/// <summary>
		/// The postal code number of the postal addressee location.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel PostalCode; // IfcLabel
		/// <summary>
		/// Country of the postal addressee location.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel Country; // IfcLabel

		#endregion

		#region Constructors

		public IfcPostalAddress() : base() {} 
		#endregion

		#region Methods

		/// <summary>
		/// Inherited positions come first because STEP lists supertype attributes before subtype
		/// ones.
		/// </summary>
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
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
			p21File.Write(",");
			// InternalLocation is the fourth position, directly after the inherited
			// UserDefinedPurpose.
			if(InternalLocation == null)
				p21File.Write("$");
			else if (InternalLocation.IsDerived)
				p21File.Write("*");
			else
				InternalLocation.WriteToP21(p21File);
			p21File.Write(",");
			// AddressLines is the only list here and has no "*" branch; an unassigned list
			// is written as "$".
			if(AddressLines == null)
				p21File.Write("$");
			else
				this.AddressLines.WriteToP21(p21File);
			p21File.Write(",");
			if(PostalBox == null)
				p21File.Write("$");
			else if (PostalBox.IsDerived)
				p21File.Write("*");
			else
				PostalBox.WriteToP21(p21File);
			p21File.Write(",");
			if(Town == null)
				p21File.Write("$");
			else if (Town.IsDerived)
				p21File.Write("*");
			else
				Town.WriteToP21(p21File);
			p21File.Write(",");
			if(Region == null)
				p21File.Write("$");
			else if (Region.IsDerived)
				p21File.Write("*");
			else
				Region.WriteToP21(p21File);
			p21File.Write(",");
			if(PostalCode == null)
				p21File.Write("$");
			else if (PostalCode.IsDerived)
				p21File.Write("*");
			else
				PostalCode.WriteToP21(p21File);
			p21File.Write(",");
			if(Country == null)
				p21File.Write("$");
			else if (Country.IsDerived)
				p21File.Write("*");
			else
				Country.WriteToP21(p21File);
			// Ten positions in total, with AddressLines at the fifth.
			p21File.Write(")");
		}

		#endregion
	} // class
} // namespace

#pragma warning restore 1591
