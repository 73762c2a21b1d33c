/*
 * Represents an SI unit and writes it as a Part 21 record with four values: Dimensions, UnitType,
 * Prefix and Name. Both value constructors create a fresh IfcDimensionalExponents and flag it
 * derived, so Dimensions is written as '*' instead of a '#' reference. For example,
 * IfcSIUnit(unitType, name) with no prefix writes the upper-cased type name, then *, the unit
 * type, $ and the name, in that order.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcSIUnit : IfcNamedUnit
    {
        [ImmediateAttribute]
        public IfcSIPrefix Prefix;
        [ImmediateAttribute]
        public IfcSIUnitName Name;
        public IfcSIUnit() { }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (this.Dimensions == null) p21File.Write('$');
            else if (this.Dimensions.IsDerived) { p21File.Write('*'); } 
            else p21File.Write("#" +this.Dimensions.EIN);
            p21File.Write(',');
            if (this.UnitType == null) p21File.Write('$');
            else if (this.UnitType.IsDerived) { p21File.Write('*'); } 
            else this.UnitType.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Prefix == null) p21File.Write('$');
            else if (this.Prefix.IsDerived) { p21File.Write('*'); } 
            else this.Prefix.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Name == null) p21File.Write('$');
            else if (this.Name.IsDerived) { p21File.Write('*'); } 
            else this.Name.WriteToP21(p21File);
            p21File.Write(')');
        }

        public IfcSIUnit(IfcUnitEnum unitType, IfcSIUnitName name)
        {
            this.Dimensions = new IfcDimensionalExponents();
            // Setting IsDerived is what makes the writer emit '*'; otherwise this new object would
            // be written as a '#' reference by its EIN.
            this.Dimensions.IsDerived = true;
            this.UnitType = unitType;
            this.Name = name;
        }

        /// <summary>
        /// Matches the two-argument constructor but also sets Prefix, which there stays null and is
        /// written as '$'.
        /// </summary>
        public IfcSIUnit(IfcUnitEnum unitType, IfcSIPrefix prefix, IfcSIUnitName name)
        {
            this.Dimensions = new IfcDimensionalExponents();
            this.Dimensions.IsDerived = true;
            this.UnitType = unitType;
            this.Prefix = prefix;
            this.Name = name;
        }
    }
}
