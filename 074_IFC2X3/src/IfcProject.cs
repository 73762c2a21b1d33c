/*
 * Writes a project as a Part 21 record with nine values. In order, these are the IfcRoot four,
 * ObjectType, LongName, Phase, RepresentationContexts and UnitsInContext. Scalar values follow the
 * pattern '$' for null, '*' for derived, or their own text. OwnerHistory and UnitsInContext are
 * entities, so both are written as '#' references by EIN.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcProject : IfcObject
    {
        [ImmediateAttribute]
        public IfcLabel LongName;
        [ImmediateAttribute]
        public IfcLabel Phase;
        [ImmediateAttribute]
        public List<IfcRepresentationContext> RepresentationContexts;
        [ImmediateAttribute]
        public IfcUnitAssignment UnitsInContext;
        public IfcProject() { }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (this.GlobalId == null) p21File.Write('$');
            else if (this.GlobalId.IsDerived) { p21File.Write('*'); } 
            else this.GlobalId.WriteToP21(p21File);
            p21File.Write(',');
            if (this.OwnerHistory == null) p21File.Write('$');
            else if (this.OwnerHistory.IsDerived) { p21File.Write('*'); } 
            else p21File.Write("#" +this.OwnerHistory.EIN);
            p21File.Write(',');
            if (this.Name == null) p21File.Write('$');
            else if (this.Name.IsDerived) { p21File.Write('*'); } 
            else this.Name.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Description == null) p21File.Write('$');
            else if (this.Description.IsDerived) { p21File.Write('*'); } 
            else this.Description.WriteToP21(p21File);
            p21File.Write(',');
            if (this.ObjectType == null) p21File.Write('$');
            else if (this.ObjectType.IsDerived) { p21File.Write('*'); } 
            else this.ObjectType.WriteToP21(p21File);
            p21File.Write(',');
            if (this.LongName == null) p21File.Write('$');
            else if (this.LongName.IsDerived) { p21File.Write('*'); } 
            else this.LongName.WriteToP21(p21File);
            p21File.Write(',');
            if (this.Phase == null) p21File.Write('$');
            else if (this.Phase.IsDerived) { p21File.Write('*'); } 
            else this.Phase.WriteToP21(p21File);
            p21File.Write(',');
            // RepresentationContexts is written with no null or derived check, so it must be
            // assigned before WriteToP21 is called; the list's own writer produces the whole
            // eighth value.
            this.RepresentationContexts.WriteToP21(p21File);
            p21File.Write(',');
            // UnitsInContext is referenced rather than inlined, so the unit assignment needs its
            // own record under that EIN for the reference to resolve; with EIN 12 this slot reads
            // #12.
            if (this.UnitsInContext == null) p21File.Write('$');
            else if (this.UnitsInContext.IsDerived) { p21File.Write('*'); } 
            else p21File.Write("#" +this.UnitsInContext.EIN);
            p21File.Write(')');
        }
    }
}
