using System;
using EbInstanceModel;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3 {

	/// <summary>
	/// Relates an approval to the properties that it approves.
	/// </summary>
    public class IfcApprovalPropertyRelationship : P21Instance {
		[ImmediateAttribute]
        public List<IfcProperty> ApprovedProperties;
		[ImmediateAttribute]
        public IfcApproval Approval;
        /// <summary>
		/// parameterless constructor.
		/// </summary>
		public IfcApprovalPropertyRelationship()
        {
        }
        /// <summary>
        /// Writes the approved property list followed by a reference to the approval.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
			// write the type
            p21File.Write(GetType().Name.ToUpper());
			p21File.Write("(");
			// The list is written without a null or derived check, so it must be set before
			// writing.
			ApprovedProperties.WriteToP21(p21File);
			p21File.Write(",");
			if (Approval == null) p21File.Write("$");
			else if (Approval.IsDerived) p21File.Write("*");
			else p21File.Write("#" + Approval.EIN);
			p21File.Write(")");
		}
    }
}
