/*
 * Represents an interaction requirement between two space programs and serializes it as one Part
 * 21 entity with nine slots. WriteToP21 writes the upper-cased type name, then the four inherited
 * attributes, then DailyInteraction, ImportanceRating, LocationOfInteraction, RelatedSpaceProgram
 * and RelatingSpaceProgram, comma-separated inside parentheses. DailyInteraction and
 * ImportanceRating are measure values that write themselves. The other three are entities written
 * as #EIN references. Any slot that is null becomes $, and any slot flagged derived becomes *.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRelInteractionRequirements : IfcRelConnects
    {
        /// <summary>
        /// Measure values are written inline through their own WriteToP21, not as references.
        /// </summary>
        [ImmediateAttribute()]
        public IfcCountMeasure DailyInteraction;
        [ImmediateAttribute()]
        public IfcNormalisedRatioMeasure ImportanceRating;
        /// <summary>
        /// This is an entity, so it is written as #EIN.
        /// </summary>
        [ImmediateAttribute()]
        public IfcSpatialStructureElement LocationOfInteraction;
        [ImmediateAttribute()]
        public IfcSpaceProgram RelatedSpaceProgram;
        [ImmediateAttribute()]
        public IfcSpaceProgram RelatingSpaceProgram;
        public IfcRelInteractionRequirements()
        {
        }
        /// <summary>
        /// Writes IFCRELINTERACTIONREQUIREMENTS( and then nine slots. Every slot is single-valued
        /// and goes through the same null, then derived, then value check, so no list appears in
        /// this output.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if (this.GlobalId == null)
            {
                p21File.Write("$");
            }
            else if (GlobalId.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                GlobalId.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.OwnerHistory == null)
            {
                p21File.Write("$");
            }
            else if (OwnerHistory.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            }
            p21File.Write(",");
            if (this.Name == null)
            {
                p21File.Write("$");
            }
            else if (Name.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                Name.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Description == null)
            {
                p21File.Write("$");
            }
            else if (Description.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                Description.WriteToP21(p21File);
            }
            p21File.Write(",");
            // If DailyInteraction is null but ImportanceRating is set, the text for these two
            // slots reads $, followed by the rating's own output.
            if (this.DailyInteraction == null)
            {
                p21File.Write("$");
            }
            else if (DailyInteraction.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                DailyInteraction.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.ImportanceRating == null)
            {
                p21File.Write("$");
            }
            else if (ImportanceRating.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                ImportanceRating.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.LocationOfInteraction == null)
            {
                p21File.Write("$");
            }
            else if (LocationOfInteraction.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                // A spatial structure element with EIN 30 is written as #30.
                p21File.Write("#" + LocationOfInteraction.EIN.ToString());
            }
            p21File.Write(",");
            // Related is written before Relating, so the related program occupies the eighth slot
            // and the relating program the ninth. Swapping these blocks would swap their meaning
            // for a reader.
            if (this.RelatedSpaceProgram == null)
            {
                p21File.Write("$");
            }
            else if (RelatedSpaceProgram.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + RelatedSpaceProgram.EIN.ToString());
            }
            p21File.Write(",");
            if (this.RelatingSpaceProgram == null)
            {
                p21File.Write("$");
            }
            else if (RelatingSpaceProgram.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + RelatingSpaceProgram.EIN.ToString());
            }
            // Closes the attribute list. No semicolon is written here.
            p21File.Write(")");
        }
    }
}
