/*
 * Serializes a space requirement to STEP Part 21 text. The requirement has an identifier, maximum,
 * minimum and standard required areas, and a requested location. WriteToP21 writes the five
 * IfcControl attributes and then these five, giving ten positional parameters. Nested values are
 * written inline. The two entity-valued attributes, OwnerHistory and RequestedLocation, are
 * written as "#" references to other instances. The two inverse lists are not written at all.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public class IfcSpaceProgram : IfcControl
    {
        [ImmediateAttribute()]
        public IfcIdentifier SpaceProgramIdentifier = null;
        [ImmediateAttribute()]
        public IfcAreaMeasure MaxRequiredArea = null;
        [ImmediateAttribute()]
        public IfcAreaMeasure MinRequiredArea = null;
        /// <summary>
        /// Holds a whole entity, but the writer emits only its EIN as a reference.
        /// </summary>
        [ImmediateAttribute()]
        public IfcSpatialStructureElement RequestedLocation = null;
        [ImmediateAttribute()]
        public IfcAreaMeasure StandardRequiredArea = null;
        /// <summary>
        /// Inverse lists default to null and are skipped by WriteToP21, so they never affect the
        /// parameter count.
        /// </summary>
        [InverseAttribute()]
        public List<IfcRelInteractionRequirements> HasInteractionReqsFrom = null;
        [InverseAttribute()]
        public List<IfcRelInteractionRequirements> HasInteractionReqsTo = null;


        public IfcSpaceProgram() { }


        /// <summary>
        /// Emits ten parameters in the same order as the immediate attribute fields. The requested
        /// location sits between the minimum and standard areas rather than after all three areas.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null) p21File.Write("$");
            else if (this.GlobalId.IsDerived) p21File.Write("*");
            else this.GlobalId.WriteToP21(p21File);

            p21File.Write(",");
            if (this.OwnerHistory == null) p21File.Write("$");
            else if (this.OwnerHistory.IsDerived) p21File.Write("*");
            else p21File.Write("#" + this.OwnerHistory.EIN);

            p21File.Write(",");
            if (this.Name == null) p21File.Write("$");
            else if (this.Name.IsDerived) p21File.Write("*");
            else this.Name.WriteToP21(p21File);

            p21File.Write(",");
            if (this.Description == null) p21File.Write("$");
            else if (this.Description.IsDerived) p21File.Write("*");
            else this.Description.WriteToP21(p21File);

            p21File.Write(",");
            if (this.ObjectType == null) p21File.Write("$");
            else if (this.ObjectType.IsDerived) p21File.Write("*");
            else this.ObjectType.WriteToP21(p21File);

            p21File.Write(",");
            if (this.SpaceProgramIdentifier == null) p21File.Write("$");
            else if (this.SpaceProgramIdentifier.IsDerived) p21File.Write("*");
            else this.SpaceProgramIdentifier.WriteToP21(p21File);

            p21File.Write(",");
            // Maximum comes before minimum in the output, so swapping these writes would exchange
            // the two area values in the output.
            if (this.MaxRequiredArea == null) p21File.Write("$");
            else if (this.MaxRequiredArea.IsDerived) p21File.Write("*");
            else this.MaxRequiredArea.WriteToP21(p21File);

            p21File.Write(",");
            if (this.MinRequiredArea == null) p21File.Write("$");
            else if (this.MinRequiredArea.IsDerived) p21File.Write("*");
            else this.MinRequiredArea.WriteToP21(p21File);

            p21File.Write(",");
            // A location with EIN 40 is written as "#40"; its own attributes belong to that other
            // instance's record.
            if (this.RequestedLocation == null) p21File.Write("$");
            else if (this.RequestedLocation.IsDerived) p21File.Write("*");
            else p21File.Write("#" + this.RequestedLocation.EIN);

            p21File.Write(",");
            if (this.StandardRequiredArea == null) p21File.Write("$");
            else if (this.StandardRequiredArea.IsDerived) p21File.Write("*");
            else this.StandardRequiredArea.WriteToP21(p21File);

            // StandardRequiredArea is the tenth parameter; the list ends here.
            p21File.Write(")");
        }
    }

}
