/*
 * Writes a predefined symbol with the same single Name slot as its base, under the keyword
 * IFCPREDEFINEDSYMBOL.
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcPreDefinedSymbol : IfcPreDefinedItem
    {
        // Constructors
        public IfcPreDefinedSymbol() { }

        // IFC Methods
        override public void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // Null is tested first, so Name.IsDerived is only read on a non-null label.
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcPreDefinedSymbol
}
