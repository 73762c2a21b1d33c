/*
 * Writes a text style as a four-slot Part 21 record: the inherited Name, followed by three
 * select-typed attributes for character appearance, style and font. Each select is tested through
 * its Value, so "$" means the wrapper holds no value, not that the field is null.
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcTextStyle : IfcPresentationStyle
    {
        // Attributes
        [ImmediateAttribute]
        public IfcCharacterStyleSelect TextCharacterAppearance;

        [ImmediateAttribute]
        public IfcTextStyleSelect TextStyle;

        [ImmediateAttribute]
        public IfcTextFontSelect TextFontStyle;


        public IfcTextStyle() { }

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
            // TextCharacterAppearance, TextStyle and TextFontStyle must each hold a wrapper object
            // even when unset, because .Value is read before any null test on the field.
            if (TextCharacterAppearance.Value == null)
                p21File.Write("$");
            else if (TextCharacterAppearance.Value.IsDerived)
                p21File.Write("*");
            else
                TextCharacterAppearance.WriteToP21(p21File);
            p21File.Write(",");
            if (TextStyle.Value == null)
                p21File.Write("$");
            else if (TextStyle.Value.IsDerived)
                p21File.Write("*");
            else
                TextStyle.WriteToP21(p21File);
            p21File.Write(",");
            if (TextFontStyle.Value == null)
                p21File.Write("$");
            else if (TextFontStyle.Value.IsDerived)
                p21File.Write("*");
            else
                TextFontStyle.WriteToP21(p21File);
            // With Name set and all three selects empty, the output is IFCTEXTSTYLE(<name>,$,$,$).
            p21File.Write(")");
        } // WriteToP21

    } // IfcTextStyle
}
