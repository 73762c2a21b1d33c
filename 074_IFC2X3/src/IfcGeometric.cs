/*
 * Serializes a bounding box and two half-space solids as Part 21 records. Each WriteToP21 writes
 * the upper-case runtime type name and a comma-separated attribute list in field order. Other
 * entities (Corner, BaseSurface, Enclosure) appear as "#" plus their EIN, other values write
 * themselves, and null or derived attributes become "$" or "*". IfcBoxedHalfSpace inherits from
 * IfcHalfSpaceSolid but writes the parent's two attributes itself before adding Enclosure, so both
 * methods must list BaseSurface and AgreementFlag in the same order.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3 {
    /// <summary>
    /// Describes a box by one corner point and three dimensions.
    /// </summary>
    public class IfcBoundingBox : IfcGeometricRepresentationItem {
        [Immediate()]
        public IfcCartesianPoint Corner;
        [Immediate()]
        public IfcPositiveLengthMeasure XDim;
        [Immediate()]
        public IfcPositiveLengthMeasure YDim;
        [Immediate()]
        public IfcPositiveLengthMeasure ZDim;

        public IfcBoundingBox() : base() {}

        /// <summary>
        /// For example, with Corner at EIN 12 and all three dimensions set, the output is
        /// IFCBOUNDINGBOX(#12,&lt;XDim&gt;,&lt;YDim&gt;,&lt;ZDim&gt;).
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.Corner == null) { p21File.Write("$"); }
            else if (((P21Base)this.Corner).IsDerived) { p21File.Write("*"); }
            else {
                p21File.Write("#" + this.Corner.EIN.ToString());
            }
            p21File.Write(",");
            if (this.XDim == null) { p21File.Write("$"); }
            else if (((P21Base)this.XDim).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.XDim)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.YDim == null) { p21File.Write("$"); }
            else if (((P21Base)this.YDim).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.YDim)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.ZDim == null) { p21File.Write("$"); }
            else if (((P21Base)this.ZDim).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.ZDim)).WriteToP21(p21File);
            }
            p21File.Write(")");
        }

    }

    public class IfcBoxedHalfSpace : IfcHalfSpaceSolid {
        [Immediate()]
        public IfcBoundingBox Enclosure;

        public IfcBoxedHalfSpace() : base() {}

        /// <summary>
        /// Writing the inherited fields here, instead of calling base, keeps everything inside one
        /// pair of parentheses. The base method would close the list after two attributes.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.BaseSurface == null) { p21File.Write("$"); }
            else if (((P21Base)this.BaseSurface).IsDerived) { p21File.Write("*"); }
            else {
                p21File.Write("#" + this.BaseSurface.EIN.ToString());
            }
            p21File.Write(",");
            if (this.AgreementFlag == null) { p21File.Write("$"); }
            else if (((P21Base)this.AgreementFlag).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.AgreementFlag)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Enclosure == null) { p21File.Write("$"); }
            else if (((P21Base)this.Enclosure).IsDerived) { p21File.Write("*"); }
            else {
                // Enclosure, an IfcBoundingBox, is referenced by its EIN as the third attribute.
                p21File.Write("#" + this.Enclosure.EIN.ToString());
            }
            p21File.Write(")");
        }

    }

    /// <summary>
    /// A half-space solid made of a base surface and a BOOLEAN flag. Both fields are also read by
    /// IfcBoxedHalfSpace's serializer.
    /// </summary>
    public class IfcHalfSpaceSolid : IfcGeometricRepresentationItem {
        [Immediate()]
        public IfcSurface BaseSurface;
        [Immediate()]
        public BOOLEAN AgreementFlag;

        public IfcHalfSpaceSolid() : base() {}

        /// <summary>
        /// Writes two attributes. For example, BaseSurface at EIN 5 with a null AgreementFlag gives
        /// IFCHALFSPACESOLID(#5,$).
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.BaseSurface == null) { p21File.Write("$"); }
            else if (((P21Base)this.BaseSurface).IsDerived) { p21File.Write("*"); }
            else {
                p21File.Write("#" + this.BaseSurface.EIN.ToString());
            }
            p21File.Write(",");
            if (this.AgreementFlag == null) { p21File.Write("$"); }
            else if (((P21Base)this.AgreementFlag).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.AgreementFlag)).WriteToP21(p21File);
            }
            p21File.Write(")");
        }

    }
}
