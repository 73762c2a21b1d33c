using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;



namespace IFC2X3
{
    /// <summary>
    /// Attaches a definition, such as a property set or a type, to one or more objects.
    /// </summary>
    public class IfcRelDefines : IfcRelationship {
        /// <summary>
        /// Objects to which the definition is assigned.
        /// </summary>
        [ImmediateAttribute]public List<IfcObject>  RelatedObjects;
        #region P21 file I/O

        /// <summary>
        /// Writes the content of this instance to a P21 StreamWriter
        /// </summary>
        /// <param name="p21File">StreamWriter targeting a P21 file</param>
        public override void WriteToP21(StreamWriter p21File)  {
            // The runtime type name is used, so a subclass that inherited this method would still
            // write its own entity name.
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
            // RelatedObjects is written without a null or derived check, so a null list fails here
            // instead of writing "$".
            RelatedObjects.WriteToP21(p21File);
            // The record ends after the five fields, and the caller adds any record terminator.
            p21File.Write(")");
        }

        #endregion

    } // end class

} // end namespace
