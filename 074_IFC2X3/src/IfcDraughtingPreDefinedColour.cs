/*
 * Serializes a draughting predefined colour as a one-attribute Part 21 record: the upper-cased
 * runtime type name with Name in parentheses. This gives IFCDRAUGHTINGPREDEFINEDCOLOUR($) when
 * Name is null, or (*) when Name is flagged derived.
 */
#pragma warning disable 1591
using System.IO;

namespace IFC2X3
{
    public class IfcDraughtingPreDefinedColour : IfcPreDefinedColour
    {
        public IfcDraughtingPreDefinedColour() { }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //P21Attribute, this is Name
            if (Name == null) { p21File.Write("$"); }
            else if (Name.IsDerived) { p21File.Write("*"); }
            else Name.WriteToP21(p21File);
            p21File.Write(")");
        }
    } // End class IfcDraughtingPreDefinedColour
} // End namespace IFC2X3
#pragma warning restore 1591
