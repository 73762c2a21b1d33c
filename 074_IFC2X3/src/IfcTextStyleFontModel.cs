/*
 * Writes a font model as a six-slot Part 21 record: the inherited Name, the list of font family
 * names, then style, variant, weight and the select-typed size. Plain attributes use the
 * "$"/"*"/value rule directly, the size is tested through its Value, and the family list is
 * written without any check.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcTextStyleFontModel : IfcPreDefinedTextFont
    {
        // Attributes
        [ImmediateAttribute]
        public List<IfcTextFontName> FontFamily;

        [ImmediateAttribute]
        public IfcFontStyle FontStyle;

        [ImmediateAttribute]
        public IfcFontVariant FontVariant;

        [ImmediateAttribute]
        public IfcFontWeight FontWeight;

        [ImmediateAttribute]
        public IfcSizeSelect FontSize;


        public IfcTextStyleFontModel() { }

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
            // FontFamily has no null branch, so it must be set before writing. It is the second
            // slot, right after Name.
            FontFamily.WriteToP21(p21File);
            p21File.Write(",");
            if (FontStyle == null)
                p21File.Write("$");
            else if (FontStyle.IsDerived)
                p21File.Write("*");
            else
                FontStyle.WriteToP21(p21File);
            p21File.Write(",");
            if (FontVariant == null)
                p21File.Write("$");
            else if (FontVariant.IsDerived)
                p21File.Write("*");
            else
                FontVariant.WriteToP21(p21File);
            p21File.Write(",");
            if (FontWeight == null)
                p21File.Write("$");
            else if (FontWeight.IsDerived)
                p21File.Write("*");
            else
                FontWeight.WriteToP21(p21File);
            p21File.Write(",");
            // FontSize differs from its neighbours: the test reads FontSize.Value, so the wrapper
            // must exist even when no size is given.
            if (FontSize.Value == null)
                p21File.Write("$");
            else if (FontSize.Value.IsDerived)
                p21File.Write("*");
            else
                FontSize.WriteToP21(p21File);
            // With only Name and FontFamily set, the output is
            // IFCTEXTSTYLEFONTMODEL(<name>,<families>,$,$,$,$).
            p21File.Write(")");
        } // WriteToP21

    } // IfcTextStyleFontModel
}
