/*
 * Writes a predefined terminator symbol as a one-slot Part 21 record with the inherited Name.
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcPreDefinedTerminatorSymbol : IfcPreDefinedSymbol
    {
        // Constructors
        public IfcPreDefinedTerminatorSymbol() { }

        // IFC Methods
        override public void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            // Only the entity body, from the keyword to the closing parenthesis, is written here:
            // there is no instance number and no semicolon.
            p21File.Write(")");
        } // WriteToP21

    } // IfcPreDefinedTerminatorSymbol
}
