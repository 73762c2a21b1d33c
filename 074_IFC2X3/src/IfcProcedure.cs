/*
 * Writes a procedure as an eight-slot Part 21 record: five slots inherited through IfcProcess
 * (GlobalId, OwnerHistory, Name, Description, ObjectType), then ProcedureID, ProcedureType and
 * UserDefinedProcedureType. Every slot follows the null, derived, value rule. The order is fixed
 * because Part 21 attributes are matched by position.
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcProcedure : IfcProcess
    {
        // Attributes
        [ImmediateAttribute]
        public IfcIdentifier ProcedureID;

        /// <summary>
        /// ProcedureType is null-checked like the labels, so an unset enum value prints "$".
        /// </summary>
        [ImmediateAttribute]
        public IfcProcedureTypeEnum ProcedureType;

        [ImmediateAttribute]
        public IfcLabel UserDefinedProcedureType;


        public IfcProcedure() { }

        override public void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null)
                p21File.Write("$");
            else if (GlobalId.IsDerived)
                p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // OwnerHistory is an entity, so it is written as a "#" reference to its EIN, while the
            // other slots write their own text.
            if (OwnerHistory == null)
                p21File.Write("$");
            else if (OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else if (Description.IsDerived)
                p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ObjectType == null)
                p21File.Write("$");
            else if (ObjectType.IsDerived)
                p21File.Write("*");
            else
                ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            if (ProcedureID == null)
                p21File.Write("$");
            else if (ProcedureID.IsDerived)
                p21File.Write("*");
            else
                ProcedureID.WriteToP21(p21File);
            p21File.Write(",");
            if (ProcedureType == null)
                p21File.Write("$");
            else if (ProcedureType.IsDerived)
                p21File.Write("*");
            else
                ProcedureType.WriteToP21(p21File);
            p21File.Write(",");
            // UserDefinedProcedureType is written whatever ProcedureType holds, because the code
            // does not link the two. With everything unset except GlobalId, the output is
            // IFCPROCEDURE(<id>,$,$,$,$,$,$,$).
            if (UserDefinedProcedureType == null)
                p21File.Write("$");
            else if (UserDefinedProcedureType.IsDerived)
                p21File.Write("*");
            else
                UserDefinedProcedureType.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcProcedure
}
