/*
 * Serializes a performance history as a Part 21 record of six slots: the five IfcControl
 * attributes followed by LifeCyclePhase. Every slot uses the same rule: a null value writes $, a
 * value flagged IsDerived writes *, and any other value writes itself. The one exception is
 * OwnerHistory, which writes a # reference.
 */
using EbInstanceModel;

using IfcBase;

using System;

using System.IO;




namespace IFC2X3 {
    public class IfcPerformanceHistory : IfcControl {
        /// <summary>
        /// LifeCyclePhase is the only attribute added here, and it is written last, in the sixth
        /// slot.
        /// </summary>
        [Immediate]
        public IfcLabel LifeCyclePhase;
        public IfcPerformanceHistory() {
        }

        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null) p21File.Write("$");
            else  if (GlobalId.IsDerived) p21File.Write("*");
            else GlobalId.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (OwnerHistory == null) p21File.Write("$");
            else  if (OwnerHistory.IsDerived) p21File.Write("*");
            else p21File.Write("#" + OwnerHistory.EIN);
            ;
            p21File.Write(",");
            if (Name == null) p21File.Write("$");
            else  if (Name.IsDerived) p21File.Write("*");
            else Name.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (Description == null) p21File.Write("$");
            else  if (Description.IsDerived) p21File.Write("*");
            else Description.WriteToP21(p21File);
            ;
            p21File.Write(",");
            if (ObjectType == null) p21File.Write("$");
            else  if (ObjectType.IsDerived) p21File.Write("*");
            else ObjectType.WriteToP21(p21File);
            ;
            p21File.Write(",");
            // When LifeCyclePhase is null, the record closes with ,$). Dropping this slot would
            // leave readers one attribute short for this entity.
            if (LifeCyclePhase == null) p21File.Write("$");
            else  if (LifeCyclePhase.IsDerived) p21File.Write("*");
            else LifeCyclePhase.WriteToP21(p21File);
            ;
            p21File.Write(")");
        }
    }
}
