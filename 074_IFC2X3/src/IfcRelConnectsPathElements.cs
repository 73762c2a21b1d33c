using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;



namespace IFC2X3
{
    /// <summary>
    /// The path connection specifies the connection between two building elements along a path segment. The connection relationship identifies the reference object, and the connected object, as well as priorities and specific connection types at both ends.
    /// </summary>
    public class IfcRelConnectsPathElements : IfcRelConnectsElements {
        /// <summary>
        /// Assigned priorities that indicate the order in which relating part elements are considered when connection is being made.
        /// </summary>
        [ImmediateAttribute]public List<INTEGER>  RelatingPriorities;

        /// <summary>
        /// Assigned priorities that indicate the order in which related part elements are considered when connection is being made.
        /// </summary>
        [ImmediateAttribute]public List<INTEGER>  RelatedPriorities;

        /// <summary>
        /// Connection type of the related element, e.g. a connection at the start, at the end or along the path.
        /// </summary>
        [ImmediateAttribute]public IfcConnectionTypeEnum  RelatedConnectionType;

        /// <summary>
        /// Connection type of the relating element, e.g. a connection at the start, at the end or along the path.
        /// </summary>
        [ImmediateAttribute]public IfcConnectionTypeEnum  RelatingConnectionType;
        #region P21 file I/O

        /// <summary>
        /// Writes the content of this instance to a P21 StreamWriter
        /// </summary>
        /// <param name="p21File">StreamWriter targeting a P21 file</param>
        public override void WriteToP21(StreamWriter p21File)  {
            // The upper-cased runtime type name becomes the entity keyword at the start of the
            // record.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null) p21File.Write("$"); else if (GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null) p21File.Write("$"); else if (OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#"+OwnerHistory.EIN);
            p21File.Write(",");
            if (Name == null) p21File.Write("$"); else if (Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null) p21File.Write("$"); else if (Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);
            p21File.Write(",");
            // ConnectionGeometry, RelatingElement and RelatedElement are inherited, and they are
            // written before this class's own fields in that order.
            if (ConnectionGeometry == null) p21File.Write("$"); else if (ConnectionGeometry.IsDerived) p21File.Write("*"); else p21File.Write("#"+ConnectionGeometry.EIN);
            p21File.Write(",");
            if (RelatingElement == null) p21File.Write("$"); else if (RelatingElement.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatingElement.EIN);
            p21File.Write(",");
            if (RelatedElement == null) p21File.Write("$"); else if (RelatedElement.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatedElement.EIN);
            p21File.Write(",");
            // The priority lists are written with no null or derived check, so a null list fails
            // here instead of producing "$". Each list should therefore be set, even if it is
            // empty, before the record is written.
            RelatingPriorities.WriteToP21(p21File);
            p21File.Write(",");
            RelatedPriorities.WriteToP21(p21File);
            p21File.Write(",");
            // The related connection type is written before the relating one. This follows the
            // field declaration order, not the relating-then-related order used for the lists, and
            // it must stay this way for the positions to line up.
            if (RelatedConnectionType == null) p21File.Write("$"); else if (RelatedConnectionType.IsDerived) p21File.Write("*"); else RelatedConnectionType.WriteToP21(p21File);
            p21File.Write(",");
            if (RelatingConnectionType == null) p21File.Write("$"); else if (RelatingConnectionType.IsDerived) p21File.Write("*"); else RelatingConnectionType.WriteToP21(p21File);
            // Ten comma-separated fields are written in total, and a reader maps them by position.
            p21File.Write(")");
        }

        #endregion

    } // end class

} // end namespace
