/*
 * Adds a second repeat vector to the one-direction repeat factor. It writes both as Part 21 entity
 * references, RepeatFactor first and then SecondRepeatFactor. Each is written as '$' when null,
 * '*' when derived, or '#' followed by its EIN.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcTwoDirectionRepeatFactor : IfcOneDirectionRepeatFactor
    {
        [ImmediateAttribute]
        public IfcVector SecondRepeatFactor;
        public IfcTwoDirectionRepeatFactor() { }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write('(');
            if (this.RepeatFactor == null) p21File.Write('$');
            else if (this.RepeatFactor.IsDerived) { p21File.Write('*'); } 
            else p21File.Write("#" +this.RepeatFactor.EIN);
            p21File.Write(',');
            // A vector with EIN 7 here produces #7 in the second slot.
            if (this.SecondRepeatFactor == null) p21File.Write('$');
            else if (this.SecondRepeatFactor.IsDerived) { p21File.Write('*'); } 
            else p21File.Write("#" +this.SecondRepeatFactor.EIN);
            p21File.Write(')');
        }
    }
}
