/*
 * Serializes bounded surfaces as Part 21 entity records. IfcBoundedSurface has no attributes and
 * writes an empty list, while IfcCurveBoundedPlane and IfcRectangularTrimmedSurface each override
 * WriteToP21 with their own attributes rather than calling it. References to other geometry, such
 * as the basis surface and the outer boundary curve, are written as "#" plus that instance's EIN,
 * so those instances need EINs that resolve in the same output. Scalar values and flags write "$"
 * when null, "*" when derived, and otherwise themselves. The inner boundary list is handed to its
 * own WriteToP21.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3 {
    /// <summary>
    /// Has no fields of its own, so its serializer writes only the type name and "()".
    /// </summary>
    public class IfcBoundedSurface : IfcSurface {

        public IfcBoundedSurface() : base() {}

        /// <summary>
        /// For example, an instance of this exact class writes IFCBOUNDEDSURFACE(). Because the
        /// name comes from GetType, a subclass without an override would write its own name with an
        /// empty list.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            p21File.Write(")");
        }

    }

    /// <summary>
    /// Holds a basis plane, one outer boundary curve and a list of inner boundary curves.
    /// </summary>
    public class IfcCurveBoundedPlane : IfcBoundedSurface {
        [Immediate()]
        public IfcPlane BasisSurface;
        [Immediate()]
        public IfcCurve OuterBoundary;
        [Immediate()]
        public List<IfcCurve> InnerBoundaries;

        public IfcCurveBoundedPlane() : base() {}

        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // BasisSurface is typed IfcPlane here, unlike the IfcSurface used in
            // IfcRectangularTrimmedSurface. In either case only its reference by EIN is written.
            if (this.BasisSurface == null) { p21File.Write("$"); }
            else if (((P21Base)this.BasisSurface).IsDerived) { p21File.Write("*"); }
            else {
                p21File.Write("#" + this.BasisSurface.EIN.ToString());
            }
            p21File.Write(",");
            if (this.OuterBoundary == null) { p21File.Write("$"); }
            else if (((P21Base)this.OuterBoundary).IsDerived) { p21File.Write("*"); }
            else {
                p21File.Write("#" + this.OuterBoundary.EIN.ToString());
            }
            p21File.Write(",");
            // InnerBoundaries is the third and last attribute. It goes straight to the list's own
            // WriteToP21, without the "$"/"*" test.
            InnerBoundaries.WriteToP21(p21File);
            p21File.Write(")");
        }

    }

    /// <summary>
    /// Holds a basis surface, four parameter values and two BOOLEAN flags, all written in
    /// declaration order.
    /// </summary>
    public class IfcRectangularTrimmedSurface : IfcBoundedSurface {
        [Immediate()]
        public IfcSurface BasisSurface;
        [Immediate()]
        public IfcParameterValue U1;
        [Immediate()]
        public IfcParameterValue V1;
        [Immediate()]
        public IfcParameterValue U2;
        [Immediate()]
        public IfcParameterValue V2;
        [Immediate()]
        public BOOLEAN Usense;
        [Immediate()]
        public BOOLEAN Vsense;

        public IfcRectangularTrimmedSurface() : base() {}

        /// <summary>
        /// Writes seven attributes in the order BasisSurface, U1, V1, U2, V2, Usense, Vsense. For
        /// example, with every value set except a null Vsense, the output is
        /// IFCRECTANGULARTRIMMEDSURFACE(#&lt;EIN&gt;,&lt;U1&gt;,&lt;V1&gt;,&lt;U2&gt;,&lt;V2&gt;,&lt;Usense&gt;,$).
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.BasisSurface == null) { p21File.Write("$"); }
            else if (((P21Base)this.BasisSurface).IsDerived) { p21File.Write("*"); }
            else {
                p21File.Write("#" + this.BasisSurface.EIN.ToString());
            }
            p21File.Write(",");
            if (this.U1 == null) { p21File.Write("$"); }
            else if (((P21Base)this.U1).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.U1)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.V1 == null) { p21File.Write("$"); }
            else if (((P21Base)this.V1).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.V1)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.U2 == null) { p21File.Write("$"); }
            else if (((P21Base)this.U2).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.U2)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.V2 == null) { p21File.Write("$"); }
            else if (((P21Base)this.V2).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.V2)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Usense == null) { p21File.Write("$"); }
            else if (((P21Base)this.Usense).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.Usense)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Vsense == null) { p21File.Write("$"); }
            else if (((P21Base)this.Vsense).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.Vsense)).WriteToP21(p21File);
            }
            p21File.Write(")");
        }

    }
}
