/*
 * Serializes two bounded curves: a polyline given by a list of points, and a curve trimmed from a
 * basis curve. Entity-valued attributes are written as "#" plus the referenced instance's EIN, and
 * lists go to their own WriteToP21. Other values write "$" for null, "*" for derived, and
 * otherwise write themselves.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3 {
    public class IfcPolyline : IfcBoundedCurve {
        [Immediate()]
        public List<IfcCartesianPoint> Points;

        public IfcPolyline() : base() {}

        /// <summary>
        /// The point list is the only attribute. It is passed straight to its WriteToP21 with no
        /// "$"/"*" test ahead of it.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            Points.WriteToP21(p21File);
            p21File.Write(")");
        }

    }

    public class IfcTrimmedCurve : IfcBoundedCurve {
        [Immediate()]
        public IfcCurve BasisCurve;
        [Immediate()]
        public List<IfcTrimmingSelect> Trim1;
        [Immediate()]
        public List<IfcTrimmingSelect> Trim2;
        [Immediate()]
        public BOOLEAN SenseAgreement;
        [Immediate()]
        public IfcTrimmingPreference MasterRepresentation;

        public IfcTrimmedCurve() : base() {}

        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.BasisCurve == null) { p21File.Write("$"); }
            else if (((P21Base)this.BasisCurve).IsDerived) { p21File.Write("*"); }
            else {
                // BasisCurve is a separate instance, so only a reference to it is written, not its
                // contents. Its EIN must therefore identify that instance within the same output.
                p21File.Write("#" + this.BasisCurve.EIN.ToString());
            }
            p21File.Write(",");
            // Trim1 and Trim2 are written as lists, in that order, with no "$"/"*" test ahead of
            // them.
            Trim1.WriteToP21(p21File);
            p21File.Write(",");
            Trim2.WriteToP21(p21File);
            p21File.Write(",");
            if (this.SenseAgreement == null) { p21File.Write("$"); }
            else if (((P21Base)this.SenseAgreement).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.SenseAgreement)).WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.MasterRepresentation == null) { p21File.Write("$"); }
            else if (((P21Base)this.MasterRepresentation).IsDerived) { p21File.Write("*"); }
            else {
                ((P21Base)(this.MasterRepresentation)).WriteToP21(p21File);
            }
            p21File.Write(")");
        }

    }
}
