using System;
using EbInstanceModel;
using System.IO;

namespace IFC2X3 {
	/// <summary>
	/// <p> 
	///  This entity defines a supporting information describing an actor role, as it applies to an external approval resource <see cref="IfcApproval"/>.</p><p> 
	///    NOTE: The relationship to the actor and actor role is similar to the <see cref="IfcActorAssignment"/> relationship that assigns actors, with optional roles, to products, processes, or control. The difference is that the <see cref="IfcApprovalActorRelationship"/> does assign approval actors to external information with its approval information .</p><p> 
	///  <b> Definitions</b></p><p> 
	///   EXPRESS specification: 
	/// <pre>
	/// ENTITY <see cref="IfcApprovalActorRelationship"/>;
	///   Actor : IfcActorSelect;
	///   Approval : <see cref="IfcApproval"/>;
	///   Role : <see cref="IfcActorRole"/>;
	/// END_ENTITY;
	/// </pre></p>
	/// </summary>
    public class IfcApprovalActorRelationship : P21Instance {
		[ImmediateAttribute]
        public IfcActorSelect Actor;
		[ImmediateAttribute]
        public IfcApproval Approval;
		[ImmediateAttribute]
        public IfcActorRole Role;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcApprovalActorRelationship()
        {
        }
        /// <summary>
        /// Writes the actor select inline, then the approval and the role as "#" references.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
			// write the type
            p21File.Write(GetType().Name.ToUpper());
			p21File.Write("(");
			// Actor is a select, so the tests are on Actor.Value. If Actor itself is null, this
			// line throws instead of writing "$".
			if (Actor.Value == null) p21File.Write("$");
			else if (Actor.Value.IsDerived) p21File.Write("*");
			else Actor.WriteToP21(p21File);
			p21File.Write(",");
			// Approval and Role are separate entries, so only their instance numbers are written
			// here.
			if (Approval == null) p21File.Write("$");
			else if (Approval.IsDerived) p21File.Write("*");
			else p21File.Write("#" + Approval.EIN);
			p21File.Write(",");
			if (Role == null) p21File.Write("$");
			else if (Role.IsDerived) p21File.Write("*");
			else p21File.Write("#" + Role.EIN);
			p21File.Write(")");
		}
    }
}
