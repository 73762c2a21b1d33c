/*
 * Writes a work schedule as one P21 record, using the same fifteen inherited parameters as the
 * work plan, in the same positional order. Single values are $ when null and * when derived,
 * otherwise written by their own WriteToP21. OwnerHistory becomes an # reference, the three date
 * and time attributes are checked through their Value, and Creators is written by its list.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcWorkSchedule : IfcWorkControl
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
            // OwnerHistory is written as # plus the EIN of the referenced instance, so only its
            // number appears in this record.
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
            // CreationDate is judged by its Value member, which selects $ or *. If neither
            // applies, the complete CreationDate object writes itself.
            if(CreationDate.Value == null)
                p21File.Write("$");
            else if(CreationDate.Value.IsDerived == true)
                p21File.Write("*");
            else
                CreationDate.WriteToP21(p21File);
            p21File.Write(",");
            // Creators is passed straight to its list WriteToP21 with no $ or * decision made
            // here.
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
            // StartTime and FinishTime use the same Value-based test as CreationDate, so a null
            // Value produces $ at the twelfth and thirteenth positions.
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
            // The closing parenthesis follows the fifteenth parameter. Every comma above is
            // written even when its value is $, so each value keeps its position.
            p21File.Write(")");
        }
    }
}
