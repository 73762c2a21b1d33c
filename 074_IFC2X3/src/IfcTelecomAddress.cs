#pragma warning disable 1591

namespace IFC2X3
{
    using EbInstanceModel;
    using System;
    using System.Collections.Generic;
    using System.IO;
    
    /// <summary>
    /// Writes the three IfcAddress positions, then five telecom attributes in declaration order.
    /// </summary>
    public class IfcTelecomAddress : IfcAddress
	{
		#region Attributes
		/// <summary>
		/// The telephone numbers identifying a telecommunication device of the addressee.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public List<IfcLabel> TelephoneNumbers;
		/// <summary>
/// A fax number identifying a telecommunication device of the addressee.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public List<IfcLabel> FacsimileNumbers;
		/// <summary>
/// The pager number of a pager of the addressee.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel PagerNumber; // IfcLabel
		/// <summary>
/// The E-Mail internet addresses for which the address is applicable.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public List<IfcLabel> ElectronicMailAddresses;
		/// <summary>
		/// Electronic address pointing to (electronic) cooperation points.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel WWWHomePageURL; // IfcLabel

		#endregion

		#region Constructors

		public IfcTelecomAddress() : base() {} 
		#endregion

		#region Methods

		/// <summary>
		/// Every attribute may be left unset; an unset one is written as "$".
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
			// TelephoneNumbers and FacsimileNumbers write as lists, or as "$" when the list is
			// null.
			if(TelephoneNumbers == null)
				p21File.Write("$");
			else
				this.TelephoneNumbers.WriteToP21(p21File);
			p21File.Write(",");
			if(FacsimileNumbers == null)
				p21File.Write("$");
			else
				this.FacsimileNumbers.WriteToP21(p21File);
			p21File.Write(",");
			if(PagerNumber == null)
				p21File.Write("$");
			else if (PagerNumber.IsDerived)
				p21File.Write("*");
			else
				PagerNumber.WriteToP21(p21File);
			p21File.Write(",");
			// ElectronicMailAddresses sits between PagerNumber and WWWHomePageURL; keep this order
			// when editing.
			if(ElectronicMailAddresses == null)
				p21File.Write("$");
			else
				this.ElectronicMailAddresses.WriteToP21(p21File);
			p21File.Write(",");
			if(WWWHomePageURL == null)
				p21File.Write("$");
			else if (WWWHomePageURL.IsDerived)
				p21File.Write("*");
			else
				WWWHomePageURL.WriteToP21(p21File);
			// Eight positions in total: three inherited then five own.
			p21File.Write(")");
		}

		#endregion
	} // class
} // namespace

#pragma warning restore 1591
