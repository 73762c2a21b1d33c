using System;
using EbInstanceModel;
using System.IO;

namespace IFC2X3 {
	/// <summary>
	/// <p> 
	///  This entity defines that a specific <see cref="IfcApproval"/> applies to another related <see cref="IfcApproval"/>.</p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY IfcApprovalRelationship;
	///   RelatedApproval : <see cref="IfcApproval"/>;
	///   RelatingApproval : <see cref="IfcApproval"/>;
	///   Description : OPTIONAL IfcText;
	///   Name : IfcLabel;
	/// END_ENTITY;
	/// </pre></p>
	/// </summary>
    public class IfcApprovalRelationship : P21Instance {
		[ImmediateAttribute]
        public IfcApproval RelatedApproval;
		[ImmediateAttribute]
        public IfcApproval RelatingApproval;
		[ImmediateAttribute]
        public IfcText Description;
		[ImmediateAttribute]
        public IfcLabel Name;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcApprovalRelationship()
        {
        }
        /// <summary>
        /// Writes the related approval before the relating one, which is the order the attributes
        /// are declared in. Swapping the two would reverse the meaning of the relationship when the
        /// file is read back.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
			// write the type
            p21File.Write(GetType().Name.ToUpper());
			p21File.Write("(");
			if (RelatedApproval == null) p21File.Write("$");
			else if (RelatedApproval.IsDerived) p21File.Write("*");
			else p21File.Write("#" + RelatedApproval.EIN);
			p21File.Write(",");
			if (RelatingApproval == null) p21File.Write("$");
			else if (RelatingApproval.IsDerived) p21File.Write("*");
			else p21File.Write("#" + RelatingApproval.EIN);
			p21File.Write(",");
			// Description is optional and Name is required, yet both become "$" when null.
			if (Description == null) p21File.Write("$");
			else if (Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			if (Name == null) p21File.Write("$");
			else if (Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(")");
		}
    }
}
