/*
 * Writes one library-information entity as a single STEP Part 21 record: the type name, then each
 * attribute in declared order, comma-separated inside parentheses. A null attribute becomes "$", a
 * derived one "*", and any other value is written by the field itself or as an entity reference.
 */
using EbInstanceModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3
{
    public class IfcLibraryInformation : P21Instance
    {
        [Immediate] public IfcLabel Name;
        [Immediate] public IfcLabel Version;
        [Immediate] public IfcOrganization Publisher;
        [Immediate] public IfcCalendarDate VersionDate;
        [Immediate] public List<IFC2X3.IfcLibraryReference> LibraryReference;

        public IfcLibraryInformation() { }

        public override void WriteToP21(StreamWriter p21File)
        {
            // The upper-cased class name gives the record keyword, e.g. "IFCLIBRARYINFORMATION".
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");

            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived) p21File.Write("*");
            else Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Version == null)
                p21File.Write("$");
            else if (Version.IsDerived) p21File.Write("*");
            else Version.WriteToP21(p21File);
            p21File.Write(",");
            // Publisher and VersionDate are separate entities, so they are written as "#" plus
            // their instance number.
            if (Publisher == null)
                p21File.Write("$");
            else if (Publisher.IsDerived) p21File.Write("*");
            else p21File.Write("#" + Publisher.EIN.ToString());
            p21File.Write(",");
            if (VersionDate == null)
                p21File.Write("$");
            else if (VersionDate.IsDerived) p21File.Write("*");
            else p21File.Write("#" + VersionDate.EIN.ToString());
            p21File.Write(",");
            // The reference list goes straight to its own WriteToP21 call.
            LibraryReference.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
