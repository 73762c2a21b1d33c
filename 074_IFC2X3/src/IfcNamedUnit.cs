/*
 * Writes a named unit as a Part 21 record with two slots, Dimensions then UnitType. It derives
 * directly from P21Instance, so, unlike the IfcControl records, no GlobalId or OwnerHistory slots
 * come before them.
 */
using EbInstanceModel;

using IfcBase;

using System;

using System.IO;




namespace IFC2X3 {
    public class IfcNamedUnit : P21Instance {
        [Immediate]
        public IfcDimensionalExponents Dimensions;
        [Immediate]
        public IfcUnitEnum UnitType;
        public IfcNamedUnit() {
        }

        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // Dimensions is written as # and its instance number, for example #7, so the output
            // points at a separate record instead of embedding it.
            if (Dimensions == null) p21File.Write("$");
            else  if (Dimensions.IsDerived) p21File.Write("*");
            else p21File.Write("#" + Dimensions.EIN);
            ;
            p21File.Write(",");
            if (UnitType == null) p21File.Write("$");
            else  if (UnitType.IsDerived) p21File.Write("*");
            else UnitType.WriteToP21(p21File);
            ;
            p21File.Write(")");
        }
    }
}
