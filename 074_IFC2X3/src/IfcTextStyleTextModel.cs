/*
 * Serializes a text model style as a STEP Part 21 record of seven attributes in a fixed order:
 * indent, alignment, decoration, letter spacing, word spacing, transform and line height. Four of
 * them are size selects tested through Value, and the other three are tested as plain fields.
 * Every set value is written inline by its own WriteToP21, and none is written as an instance
 * reference. Null fields and empty wrapper values become "$", and derived ones become "*".
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    //   ENTITY IfcTextStyleTextModel
    public class IfcTextStyleTextModel : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        /// <summary>
        /// The size-select fields TextIndent, LetterSpacing, WordSpacing and LineHeight need a
        /// non-null wrapper before WriteToP21 runs, because their Value is read without first
        /// checking the wrapper.
        /// </summary>
        [ImmediateAttribute]
        public IfcSizeSelect TextIndent;
        [ImmediateAttribute]
        public IfcTextAlignment TextAlign;
        [ImmediateAttribute]
        public IfcTextDecoration TextDecoration;
        [ImmediateAttribute]
        public IfcSizeSelect LetterSpacing;
        [ImmediateAttribute]
        public IfcSizeSelect WordSpacing;
        [ImmediateAttribute]
        public IfcTextTransformation TextTransform;
        [ImmediateAttribute]
        public IfcSizeSelect LineHeight;

        public IfcTextStyleTextModel ()
        {
        }

        /// <summary>
        /// Commas are written unconditionally between attributes, so the record always has seven
        /// positions. With every value unset it reads IFCTEXTSTYLETEXTMODEL($,$,$,$,$,$,$).
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTextStyleTextModel
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (TextIndent.Value == null)
                p21File.Write("$");
            else if (TextIndent.Value.IsDerived)
                p21File.Write("*");
            else
                TextIndent.WriteToP21(p21File);
            p21File.Write(",");
            if (TextAlign == null)
                p21File.Write("$");
            else if (TextAlign.IsDerived)
                p21File.Write("*");
            else
                TextAlign.WriteToP21(p21File);
            p21File.Write(",");
            if (TextDecoration == null)
                p21File.Write("$");
            else if (TextDecoration.IsDerived)
                p21File.Write("*");
            else
                TextDecoration.WriteToP21(p21File);
            p21File.Write(",");
            if (LetterSpacing.Value == null)
                p21File.Write("$");
            else if (LetterSpacing.Value.IsDerived)
                p21File.Write("*");
            else
                LetterSpacing.WriteToP21(p21File);
            p21File.Write(",");
            if (WordSpacing.Value == null)
                p21File.Write("$");
            else if (WordSpacing.Value.IsDerived)
                p21File.Write("*");
            else
                WordSpacing.WriteToP21(p21File);
            p21File.Write(",");
            if (TextTransform == null)
                p21File.Write("$");
            else if (TextTransform.IsDerived)
                p21File.Write("*");
            else
                TextTransform.WriteToP21(p21File);
            p21File.Write(",");
            if (LineHeight.Value == null)
                p21File.Write("$");
            else if (LineHeight.Value.IsDerived)
                p21File.Write("*");
            else
                LineHeight.WriteToP21(p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTextStyleTextModel
} //namespace IFC2X3
