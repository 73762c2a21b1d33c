#pragma warning disable 1591

namespace IFC2X3
{
    using EbInstanceModel;
    using System;
    using System.IO;
    
    /// <summary>
    /// Root entity for a role, written directly from P21Instance, so it has no GlobalId or
    /// OwnerHistory positions.
    /// </summary>
    public class IfcActorRole : P21Instance
	{
		#region Attributes
		/// <summary>
		/// The actual role played by the actor. It could either be the value of the enumeration, or !USERDEFINED.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcRoleEnum Role;  //IfcRoleEnum
		/// <summary>
/// The user defined role name in the case that the <CODE>Role</CODE> is set to USERDEFINED.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcLabel UserDefinedRole; // IfcLabel
		/// <summary>
		/// Descriptive text for the role being played.
		/// </summary>
		[EbInstanceModel.ImmediateAttribute()]
		public IfcText Description; // IfcText

		#endregion

		#region Constructors

		public IfcActorRole() : base() {} 
		#endregion

		#region Methods

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			// An enum value writes itself through WriteToP21; null writes "$" so the role position
			// stays in place.
			if(Role == null)
				p21File.Write("$");
			else if (Role.IsDerived)
				p21File.Write("*");
			else
				Role.WriteToP21(p21File);
			p21File.Write(",");
			// UserDefinedRole is written whatever Role holds; this method does not check that it
			// pairs with USERDEFINED.
			if(UserDefinedRole == null)
				p21File.Write("$");
			else if (UserDefinedRole.IsDerived)
				p21File.Write("*");
			else
				UserDefinedRole.WriteToP21(p21File);
			p21File.Write(",");
			if(Description == null)
				p21File.Write("$");
			else if (Description.IsDerived)
				p21File.Write("*");
			else
				Description.WriteToP21(p21File);
			// Three positions in the order Role, UserDefinedRole, Description.
			p21File.Write(")");
		}

		#endregion
	} // class
} // namespace

#pragma warning restore 1591
