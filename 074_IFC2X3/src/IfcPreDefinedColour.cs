/*
 * Serializes a predefined colour as a one-attribute Part 21 record: the upper-cased runtime type
 * name followed by Name in parentheses. Name writes "$" when null, "*" when derived, and otherwise
 * its own text.
 */
#pragma warning disable 1591
using System.IO;

namespace IFC2X3
{
    public class IfcPreDefinedColour : IfcPreDefinedItem
    {
        public IfcPreDefinedColour() { }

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
    } // End class IfcPreDefinedColour
} // End namespace IFC2X3
#pragma warning restore 1591
