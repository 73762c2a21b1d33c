/*
 * Writes a predefined dimension symbol as a Part 21 record whose only slot is the Name, so an
 * unset name gives IFCPREDEFINEDDIMENSIONSYMBOL($).
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcPreDefinedDimensionSymbol : IfcPreDefinedSymbol
    {
        // Constructors
        public IfcPreDefinedDimensionSymbol() { }

        // IFC Methods
        override public void WriteToP21(StreamWriter p21File)
        {
            // The keyword comes from the runtime type, so a further subclass would print its own
            // name.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcPreDefinedDimensionSymbol
}
