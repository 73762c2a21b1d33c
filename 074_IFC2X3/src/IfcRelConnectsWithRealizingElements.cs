using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;



namespace IFC2X3
{
    /// <summary>
    /// The connection relationship describes the association of building elements which is realized by dedicated building elements, such as joint material or fasteners.
    /// </summary>
    public class IfcRelConnectsWithRealizingElements : IfcRelConnectsElements {
        /// <summary>
        /// Elements that realize the connection, e.g. joint material and fasteners filling the gap at a wall to wall connection.
        /// </summary>
        [ImmediateAttribute]public List<IfcElement>  RealizingElements;

        /// <summary>
        /// This optional attribute provides a means of identifying the construction methodology used to achieve the physical connection of the elements being joined.
        /// </summary>
        [ImmediateAttribute]public IfcLabel  ConnectionType;
        #region P21 file I/O

        /// <summary>
        /// Writes the content of this instance to a P21 StreamWriter
        /// </summary>
        /// <param name="p21File">StreamWriter targeting a P21 file</param>
        public override void WriteToP21(StreamWriter p21File)  {
            // The record's entity name comes from the runtime type, upper-cased.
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
            // The inherited connection fields come first: geometry, then relating element, then
            // related element.
            if (ConnectionGeometry == null) p21File.Write("$"); else if (ConnectionGeometry.IsDerived) p21File.Write("*"); else p21File.Write("#"+ConnectionGeometry.EIN);
            p21File.Write(",");
            if (RelatingElement == null) p21File.Write("$"); else if (RelatingElement.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatingElement.EIN);
            p21File.Write(",");
            if (RelatedElement == null) p21File.Write("$"); else if (RelatedElement.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatedElement.EIN);
            p21File.Write(",");
            // RealizingElements is written without a null check, so it must be assigned before
            // this call, and an empty list is allowed to reach the list writer.
            RealizingElements.WriteToP21(p21File);
            p21File.Write(",");
            // The optional connection type label writes "$" when it is absent.
            if (ConnectionType == null) p21File.Write("$"); else if (ConnectionType.IsDerived) p21File.Write("*"); else ConnectionType.WriteToP21(p21File);
            // Seven fields are written, with the last one being this class's own label.
            p21File.Write(")");
        }

        #endregion

    } // end class

} // end namespace
