/*
 * Represents an ordering link between two processes, with a time lag and a sequence type, and
 * serializes it as one Part 21 entity of eight slots. WriteToP21 writes the upper-cased type name,
 * the four inherited attributes, then RelatingProcess, RelatedProcess, TimeLag and SequenceType.
 * The two processes are written as #EIN references. The time lag and sequence type write their own
 * text. Any null slot becomes $, and any slot flagged derived becomes *.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRelSequence : IfcRelConnects
    {
        [ImmediateAttribute()]
        public IfcProcess RelatingProcess;
        [ImmediateAttribute()]
        public IfcProcess RelatedProcess;
        /// <summary>
        /// A measure value, written inline by its own WriteToP21.
        /// </summary>
        [ImmediateAttribute()]
        public IfcTimeMeasure TimeLag;
        /// <summary>
        /// Compared against null and read through IsDerived like the other attributes, and written
        /// by its own WriteToP21.
        /// </summary>
        [ImmediateAttribute()]
        public IfcSequenceEnum SequenceType;
        public IfcRelSequence()
        {
        }
        /// <summary>
        /// Writes IFCRELSEQUENCE(g,o,n,d,#relating,#related,lag,type). The number and order of the
        /// slots are fixed by the sequence of the blocks below.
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
            // The relating process is written before the related one. With EINs 10 and 11 these
            // two slots read #10,#11, and reversing the blocks would reverse the ordering they
            // express.
            if (this.RelatingProcess == null)
            {
                p21File.Write("$");
            }
            else if (RelatingProcess.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + RelatingProcess.EIN.ToString());
            }
            p21File.Write(",");
            if (this.RelatedProcess == null)
            {
                p21File.Write("$");
            }
            else if (RelatedProcess.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + RelatedProcess.EIN.ToString());
            }
            p21File.Write(",");
            // With no TimeLag set, this slot is $, so a missing lag is written as unset rather
            // than as zero.
            if (this.TimeLag == null)
            {
                p21File.Write("$");
            }
            else if (TimeLag.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                TimeLag.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.SequenceType == null)
            {
                p21File.Write("$");
            }
            else if (SequenceType.IsDerived == true)
            {
                p21File.Write("*");
            }
            else
            {
                // The enum writes its own text, which keeps its Part 21 form within that type.
                SequenceType.WriteToP21(p21File);
            }
            // Closes the eighth slot. No semicolon or label is written here.
            p21File.Write(")");
        }
    }
}
