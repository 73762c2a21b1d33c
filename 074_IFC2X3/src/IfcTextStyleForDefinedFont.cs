/*
 * Serializes a text style for a defined font as a STEP Part 21 record of a foreground colour and a
 * background colour. Both are select types, and their Value decides between "$", "*" or the
 * wrapper's own output. For that reason both wrapper objects must exist even when no colour is
 * chosen.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    //   ENTITY IfcTextStyleForDefinedFont
    public class IfcTextStyleForDefinedFont : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public IfcColour Colour;
        [ImmediateAttribute]
        public IfcColour BackgroundColour;

        public IfcTextStyleForDefinedFont ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTextStyleForDefinedFont
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (Colour.Value == null)
                p21File.Write("$");
            else if (Colour.Value.IsDerived)
                p21File.Write("*");
            else
                Colour.WriteToP21(p21File);
            p21File.Write(",");
            // If Colour holds a value and BackgroundColour's wrapper is empty, the record ends in
            // ",$)".
            if (BackgroundColour.Value == null)
                p21File.Write("$");
            else if (BackgroundColour.Value.IsDerived)
                p21File.Write("*");
            else
                BackgroundColour.WriteToP21(p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTextStyleForDefinedFont
} //namespace IFC2X3
