/*
 * Serializes a geometric representation subcontext as one Part 21 entity record: the upper-cased
 * runtime type name, then a parenthesised, comma-separated list of ten attribute values. The six
 * attributes declared on the base context come first and the four declared here follow, so each
 * value keeps its inherited position. A null value is written as "$" and a value flagged as
 * derived as "*". An entity reference is written as "#" plus its instance number (EIN), and any
 * other value is written in its own Part 21 text.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcGeometricRepresentationSubContext : IfcGeometricRepresentationContext
    {
        /// <summary>
        /// Written as a reference, not inline: a parent context whose EIN is 12 appears as #12.
        /// </summary>
        [ImmediateAttribute]
        public IfcGeometricRepresentationContext ParentContext;

        [ImmediateAttribute]
        public IfcPositiveRatioMeasure TargetScale;

        [ImmediateAttribute]
        public IfcGeometricProjectionEnum TargetView;

        [ImmediateAttribute]
        public IfcLabel UserDefinedTargetView;

        public IfcGeometricRepresentationSubContext()
        {
        }

        /// <summary>
        /// Only the record body is written, from the type name to the closing parenthesis. The nine
        /// separating commas and this order of attributes fix the position each value lands in.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (ContextIdentifier == null)
                p21File.Write("$");
            else if (ContextIdentifier.IsDerived)
                p21File.Write("*");
            else
                ContextIdentifier.WriteToP21(p21File);

            p21File.Write(",");
            if (ContextType == null)
                p21File.Write("$");
            else if (ContextType.IsDerived)
                p21File.Write("*");
            else
                ContextType.WriteToP21(p21File);

            p21File.Write(",");
            if (CoordinateSpaceDimension == null)
                p21File.Write("$");
            else if (CoordinateSpaceDimension.IsDerived)
                p21File.Write("*");
            else
                CoordinateSpaceDimension.WriteToP21(p21File);

            p21File.Write(",");
            if (Precision == null)
                p21File.Write("$");
            else if (Precision.IsDerived)
                p21File.Write("*");
            else
                Precision.WriteToP21(p21File);

            p21File.Write(",");
            // WorldCoordinateSystem is a select wrapper, so null and derived are tested on its
            // held Value, while the wrapper itself writes the chosen member.
            if (WorldCoordinateSystem.Value == null)
                p21File.Write("$");
            else if (WorldCoordinateSystem.Value.IsDerived)
                p21File.Write("*");
            else
                WorldCoordinateSystem.WriteToP21(p21File);

            p21File.Write(",");
            if (TrueNorth == null)
                p21File.Write("$");
            else if (TrueNorth.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + TrueNorth.EIN);

            p21File.Write(",");
            // From here on the attributes are the subcontext's own, appended after the six
            // inherited ones. ParentContext, like TrueNorth above, is an entity and goes out as a
            // #EIN reference.
            if (ParentContext == null)
                p21File.Write("$");
            else if (ParentContext.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + ParentContext.EIN);

            p21File.Write(",");
            if (TargetScale == null)
                p21File.Write("$");
            else if (TargetScale.IsDerived)
                p21File.Write("*");
            else
                TargetScale.WriteToP21(p21File);

            p21File.Write(",");
            if (TargetView == null)
                p21File.Write("$");
            else if (TargetView.IsDerived)
                p21File.Write("*");
            else
                TargetView.WriteToP21(p21File);

            p21File.Write(",");
            if (UserDefinedTargetView == null)
                p21File.Write("$");
            else if (UserDefinedTargetView.IsDerived)
                p21File.Write("*");
            else
                UserDefinedTargetView.WriteToP21(p21File);

            p21File.Write(")");
        }
    }
}
