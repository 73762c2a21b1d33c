/*
 * Writes a work plan as one P21 record. It adds no attributes, so it writes fifteen inherited ones
 * in positional order, from GlobalId through UserDefinedControlType. Most single values use the
 * rule of $ for null, * for derived, otherwise the value's own WriteToP21. OwnerHistory becomes an
 * # reference, CreationDate, StartTime and FinishTime are tested through their Value member, and
 * Creators is handed to its list's WriteToP21.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcWorkPlan : IfcWorkControl
    {
        #region Attributes
        #endregion


        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // write the class
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if(GlobalId == null)
                p21File.Write("$");
            else if(GlobalId.IsDerived == true)
                p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if(OwnerHistory == null)
                p21File.Write("$");
            else if(OwnerHistory.IsDerived == true)
                p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if(Name == null)
                p21File.Write("$");
            else if(Name.IsDerived == true)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if(Description == null)
                p21File.Write("$");
            else if(Description.IsDerived == true)
                p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            if(ObjectType == null)
                p21File.Write("$");
            else if(ObjectType.IsDerived == true)
                p21File.Write("*");
            else
                ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            if(Identifier == null)
                p21File.Write("$");
            else if(Identifier.IsDerived == true)
                p21File.Write("*");
            else
                Identifier.WriteToP21(p21File);
            p21File.Write(",");
            // The null and derived tests look at CreationDate.Value, not at CreationDate itself.
            // When Value is set and not derived, the whole CreationDate object writes itself, not
            // only its Value.
            if(CreationDate.Value == null)
                p21File.Write("$");
            else if(CreationDate.Value.IsDerived == true)
                p21File.Write("*");
            else
                CreationDate.WriteToP21(p21File);
            p21File.Write(",");
            // Creators gets no $ or * choice here. Its list WriteToP21 decides how an empty list
            // appears in the eighth slot.
            Creators.WriteToP21(p21File);
            p21File.Write(",");
            if(Purpose == null)
                p21File.Write("$");
            else if(Purpose.IsDerived == true)
                p21File.Write("*");
            else
                Purpose.WriteToP21(p21File);
            p21File.Write(",");
            if(Duration == null)
                p21File.Write("$");
            else if(Duration.IsDerived == true)
                p21File.Write("*");
            else
                Duration.WriteToP21(p21File);
            p21File.Write(",");
            if(TotalFloat == null)
                p21File.Write("$");
            else if(TotalFloat.IsDerived == true)
                p21File.Write("*");
            else
                TotalFloat.WriteToP21(p21File);
            p21File.Write(",");
            // StartTime and FinishTime repeat the Value-based test used for CreationDate, so each
            // is $ or * according to its Value and is otherwise written whole.
            if(StartTime.Value == null)
                p21File.Write("$");
            else if(StartTime.Value.IsDerived == true)
                p21File.Write("*");
            else
                StartTime.WriteToP21(p21File);
            p21File.Write(",");
            if(FinishTime.Value == null)
                p21File.Write("$");
            else if(FinishTime.Value.IsDerived == true)
                p21File.Write("*");
            else
                FinishTime.WriteToP21(p21File);
            p21File.Write(",");
            // WorkControlType and UserDefinedControlType fill the last two slots. If GlobalId is
            // set and every other single value is null or has a null Value, the output is
            // IFCWORKPLAN(<id>,$,$,$,$,$,$,<creators>,$,$,$,$,$,$,$).
            if(WorkControlType == null)
                p21File.Write("$");
            else if(WorkControlType.IsDerived == true)
                p21File.Write("*");
            else
                WorkControlType.WriteToP21(p21File);
            p21File.Write(",");
            if(UserDefinedControlType == null)
                p21File.Write("$");
            else if(UserDefinedControlType.IsDerived == true)
                p21File.Write("*");
            else
                UserDefinedControlType.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
