/*
 * Serializes a text literal with an extent as a STEP Part 21 record of five attributes. Literal,
 * Placement and Path are not declared here; they come from the IfcTextLiteral base and are written
 * first, followed by Extent and BoxAlignment. Literal, Path and BoxAlignment are written inline.
 * Placement is a select checked through its Value, and Extent is a reference written as "#" plus
 * its EIN.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    //   ENTITY IfcTextLiteralWithExtent
    public class IfcTextLiteralWithExtent : IfcTextLiteral //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public IfcPlanarExtent Extent;
        [ImmediateAttribute]
        public IfcBoxAlignment BoxAlignment;

        public IfcTextLiteralWithExtent ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcTextLiteralWithExtent
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (Literal == null)
                p21File.Write("$");
            else if (Literal.IsDerived)
                p21File.Write("*");
            else
                Literal.WriteToP21(p21File);
            p21File.Write(",");
            // Placement must be a non-null wrapper because its Value is read directly; a wrapper
            // with no value produces "$".
            if (Placement.Value == null)
                p21File.Write("$");
            else if (Placement.Value.IsDerived)
                p21File.Write("*");
            else
                Placement.WriteToP21(p21File);
            p21File.Write(",");
            if (Path == null)
                p21File.Write("$");
            else if (Path.IsDerived)
                p21File.Write("*");
            else
                Path.WriteToP21(p21File);
            p21File.Write(",");
            // Extent refers to a separate instance, so a set value becomes "#" plus that
            // instance's EIN, for example #30 for EIN 30.
            if (Extent == null)
                p21File.Write("$");
            else if (Extent.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + Extent.EIN.ToString());
            p21File.Write(",");
            if (BoxAlignment == null)
                p21File.Write("$");
            else if (BoxAlignment.IsDerived)
                p21File.Write("*");
            else
                BoxAlignment.WriteToP21(p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcTextLiteralWithExtent
} //namespace IFC2X3
