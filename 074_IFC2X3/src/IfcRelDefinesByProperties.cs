using System;
using System.IO;
using EbInstanceModel;



namespace IFC2X3
{
    /// <summary>
    /// Attaches a property set definition to one or more objects.
    /// </summary>
    public class IfcRelDefinesByProperties : IfcRelDefines {
        /// <summary>
        /// Property set definition assigned to the related objects.
        /// </summary>
        [ImmediateAttribute]public IfcPropertySetDefinition  RelatingPropertyDefinition;
        #region P21 file I/O

        /// <summary>
        /// Writes the content of this instance to a P21 StreamWriter
        /// </summary>
        /// <param name="p21File">StreamWriter targeting a P21 file</param>
        public override void WriteToP21(StreamWriter p21File)  {
            // This override writes the full record itself rather than calling the base method, so
            // it repeats the inherited fields.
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
            // The inherited object list comes before the property definition. The list is
            // unguarded, so it must not be null.
            RelatedObjects.WriteToP21(p21File);
            p21File.Write(",");
            // The property set definition is the final field and is written as a "#" reference.
            if (RelatingPropertyDefinition == null) p21File.Write("$"); else if (RelatingPropertyDefinition.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatingPropertyDefinition.EIN);
            p21File.Write(")");
        }

        #endregion

    } // end class

} // end namespace
