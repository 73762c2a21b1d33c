using System;
using EbInstanceModel;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3 {

	/// <summary>
	/// <p> 
	///  This entity is used to provide information about an approval: date of approval, approval status and authority, status qualifier, and the identity of approval actors (person, organisation). An approval can be used to relate (associate) external documentation to any object within the storyline.</p><p> 
	///    HISTORY: New entity in IFC2x2 Addendum 1.</p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY <see cref="IfcApproval"/>;
	///   Description : OPTIONAL IfcText;
	///   ApprovalDateTime : IfcDateTimeSelect;
	///   ApprovalStatus : OPTIONAL IfcLabel;
	///   ApprovalLevel : OPTIONAL IfcLabel;
	///   ApprovalQualifier : OPTIONAL IfcText;
	///   Name : IfcLabel;
	///   Identifier : IfcIdentifier;
	/// INVERSE
	///   Actors : SET [0:?] OF IfcApprovalActorRelationship FOR Approval;
	///   IsRelatedWith : SET [0:?] OF IfcApprovalRelationship FOR RelatedApproval;
	///   Relates : SET [0:?] OF IfcApprovalRelationship FOR RelatingApproval;
	/// END_ENTITY;
	/// </pre></p>
	/// </summary>
    public class IfcApproval : P21Instance {
		/// <summary>
		/// Optional in the schema; a null value is written as "$".
		/// </summary>
		[ImmediateAttribute]
        public IfcText Description;
		[ImmediateAttribute]
        public IfcDateTimeSelect ApprovalDateTime;
		[ImmediateAttribute]
        public IfcLabel ApprovalStatus;
		[ImmediateAttribute]
        public IfcLabel ApprovalLevel;
		[ImmediateAttribute]
        public IfcText ApprovalQualifier;
		/// <summary>
		/// Name and Identifier are required by the schema, but the writer still emits "$" when they
		/// are null. The writer does not check that required values are present.
		/// </summary>
		[ImmediateAttribute]
        public IfcLabel Name;
		[ImmediateAttribute]
        public IfcIdentifier Identifier;
        /// <summary>
		/// &lt;p&gt;Inverse relationship to IfcApprovalActorRelationship.&lt;/p&gt;
		/// </summary>
		[InverseAttribute]
        public List<IfcApprovalActorRelationship> Actors;
        /// <summary>
		/// &lt;p&gt;Inverse relationship to IfcApprovalRelationship. (Where Approval is treated as RelatedApproval)&lt;/p&gt;
		/// </summary>
		[InverseAttribute]
        public List<IfcApprovalRelationship> IsRelatedWith;
        /// <summary>
		/// &lt;p&gt;Inverse relationship to IfcApprovalRelationship (Where Approval is treated as RelatingApproval)&lt;/p&gt;
		/// </summary>
		[InverseAttribute]
        public List<IfcApprovalRelationship> Relates;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcApproval()
        {
        }
        /// <summary>
        /// Writes all seven explicit attributes in declaration order. The inverse lists Actors,
        /// IsRelatedWith and Relates are never written, because they are rebuilt from the
        /// relationship entries that point at this approval.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
			// write the type
            p21File.Write(GetType().Name.ToUpper());
			p21File.Write("(");
			if (Description == null) p21File.Write("$");
			else if (Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			// ApprovalDateTime is a select, so the check uses its Value. Only the select's own
			// writer is used when a value is present.
			if (ApprovalDateTime.Value == null) p21File.Write("$");
			else if (ApprovalDateTime.Value.IsDerived) p21File.Write("*");
			else ApprovalDateTime.WriteToP21(p21File);
			p21File.Write(",");
			if (ApprovalStatus == null) p21File.Write("$");
			else if (ApprovalStatus.IsDerived) p21File.Write("*");
			else ApprovalStatus.WriteToP21(p21File);
			p21File.Write(",");
			if (ApprovalLevel == null) p21File.Write("$");
			else if (ApprovalLevel.IsDerived) p21File.Write("*");
			else ApprovalLevel.WriteToP21(p21File);
			p21File.Write(",");
			if (ApprovalQualifier == null) p21File.Write("$");
			else if (ApprovalQualifier.IsDerived) p21File.Write("*");
			else ApprovalQualifier.WriteToP21(p21File);
			p21File.Write(",");
			if (Name == null) p21File.Write("$");
			else if (Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Identifier == null) p21File.Write("$");
			else if (Identifier.IsDerived) p21File.Write("*");
			else Identifier.WriteToP21(p21File);
			p21File.Write(")");
		}
    }
}
