/*
 * Describes a software application by its developer organisation, version, full name and
 * identifier, and writes these four as one positional record. The developer is written as a #
 * reference to another instance, while the three text values are written inline by their own
 * WriteToP21. Any of the four that is null becomes $, and one flagged as derived becomes *.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public partial class IfcApplication : P21Instance
    {
        [ImmediateAttribute()]
        public IfcOrganization ApplicationDeveloper;
        [ImmediateAttribute()]
        public IfcLabel Version;
        [ImmediateAttribute()]
        public IfcLabel ApplicationFullName;
        [ImmediateAttribute()]
        public IfcIdentifier ApplicationIdentifier;

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            // ApplicationDeveloper must stay first, because STEP physical file readers match
            // attributes by position, not by name.
            if (ApplicationDeveloper == null)
                p21File.Write('$');
            else if (ApplicationDeveloper.IsDerived)
                p21File.Write('*');
            else
                p21File.Write("#" + ApplicationDeveloper.EIN.ToString());
            p21File.Write(',');
            if (Version == null)
                p21File.Write('$');
            else if (Version.IsDerived)
                p21File.Write('*');
            else
                Version.WriteToP21(p21File);
            p21File.Write(',');
            if (ApplicationFullName == null)
                p21File.Write('$');
            else if (ApplicationFullName.IsDerived)
                p21File.Write('*');
            else
                ApplicationFullName.WriteToP21(p21File);
            p21File.Write(',');
            if (ApplicationIdentifier == null)
                p21File.Write('$');
            else if (ApplicationIdentifier.IsDerived)
                p21File.Write('*');
            else
                ApplicationIdentifier.WriteToP21(p21File);
            p21File.Write(')');
        }
    }
}
