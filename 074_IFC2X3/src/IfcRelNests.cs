using System;
using System.IO;
using EbInstanceModel;



namespace IFC2X3
{
    /// <summary>
    /// The nesting relationship relates an object definition to the objects that are nested within it.
    /// </summary>
    public class IfcRelNests : IfcRelDecomposes {
        #region P21 file I/O

        /// <summary>
        /// Writes the content of this instance to a P21 StreamWriter
        /// </summary>
        /// <param name="p21File">StreamWriter targeting a P21 file</param>
        public override void WriteToP21(StreamWriter p21File)  {
            // This class has no fields of its own, so the record consists only of the inherited
            // decomposition attributes.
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
            // RelatingObject writes "$" when it is null, just like the other single references.
            if (RelatingObject == null) p21File.Write("$"); else if (RelatingObject.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatingObject.EIN);
            p21File.Write(",");
            // RelatedObjects has no null guard, so it has to be assigned before writing.
            RelatedObjects.WriteToP21(p21File);
            p21File.Write(")");
        }

        #endregion

    } // end class

} // end namespace
