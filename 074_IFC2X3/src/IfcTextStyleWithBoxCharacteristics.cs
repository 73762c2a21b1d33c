/*
 * Serializes the box characteristics of a text style as a STEP Part 21 record of five attributes:
 * height, width, slant angle, rotate angle and character spacing. The four measures are tested as
 * plain fields and written inline. CharacterSpacing is a size select tested through its Value, so
 * its wrapper has to exist.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    //   ENTITY IfcTextStyleWithBoxCharacteristics
    public class IfcTextStyleWithBoxCharacteristics : P21Instance //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure BoxHeight;
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure BoxWidth;
        [ImmediateAttribute]
        public IfcPlaneAngleMeasure BoxSlantAngle;
        [ImmediateAttribute]
        public IfcPlaneAngleMeasure BoxRotateAngle;
        [ImmediateAttribute]
        public IfcSizeSelect CharacterSpacing;

        public IfcTextStyleWithBoxCharacteristics ()
        {
        }

        /// <summary>
        /// Each set value writes itself between fixed commas, so its position alone identifies
        /// which attribute it is. With only BoxWidth set, the record takes the form
        /// IFCTEXTSTYLEWITHBOXCHARACTERISTICS($,w,$,$,$), where w is the width's own output.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTextStyleWithBoxCharacteristics
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (BoxHeight == null)
                p21File.Write("$");
            else if (BoxHeight.IsDerived)
                p21File.Write("*");
            else
                BoxHeight.WriteToP21(p21File);
            p21File.Write(",");
            if (BoxWidth == null)
                p21File.Write("$");
            else if (BoxWidth.IsDerived)
                p21File.Write("*");
            else
                BoxWidth.WriteToP21(p21File);
            p21File.Write(",");
            if (BoxSlantAngle == null)
                p21File.Write("$");
            else if (BoxSlantAngle.IsDerived)
                p21File.Write("*");
            else
                BoxSlantAngle.WriteToP21(p21File);
            p21File.Write(",");
            if (BoxRotateAngle == null)
                p21File.Write("$");
            else if (BoxRotateAngle.IsDerived)
                p21File.Write("*");
            else
                BoxRotateAngle.WriteToP21(p21File);
            p21File.Write(",");
            // Unlike the four measures above, the null test here is on the select's Value, not on
            // the field.
            if (CharacterSpacing.Value == null)
                p21File.Write("$");
            else if (CharacterSpacing.Value.IsDerived)
                p21File.Write("*");
            else
                CharacterSpacing.WriteToP21(p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTextStyleWithBoxCharacteristics
} //namespace IFC2X3
