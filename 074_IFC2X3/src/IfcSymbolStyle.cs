/*
 * Writes a symbol style as a two-slot Part 21 record: the inherited Name and the select-typed
 * StyleOfSymbol.
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcSymbolStyle : IfcPresentationStyle
    {
        // Attributes
        [ImmediateAttribute]
        public IfcSymbolStyleSelect StyleOfSymbol;


        public IfcSymbolStyle() { }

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
            p21File.Write(",");
            // The null and derived tests read StyleOfSymbol.Value, the value inside the select
            // wrapper, so the wrapper itself must be set. The wrapper then writes itself.
            if (StyleOfSymbol.Value == null)
                p21File.Write("$");
            else if (StyleOfSymbol.Value.IsDerived)
                p21File.Write("*");
            else
                StyleOfSymbol.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcSymbolStyle
}
