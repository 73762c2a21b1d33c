/*
 * Writes a curve record as its upper-case runtime type name followed by an empty attribute list,
 * for example IFCCURVE().
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3 {
    public class IfcCurve : IfcGeometricRepresentationItem {

        public IfcCurve() : base() {}

        public override void WriteToP21(System.IO.StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            p21File.Write(")");
        }

    }
}
