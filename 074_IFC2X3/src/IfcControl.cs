/*
 * Base type for control objects. It carries an inverse Controls list of assignment relations and
 * writes its inherited attributes as a STEP Part 21 record. WriteToP21 emits GlobalId,
 * OwnerHistory, Name, Description and ObjectType in that order. Each value is written as $ when
 * null, as * when marked derived, and otherwise by its own writer.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;
using System.IO;



namespace IFC2X3
{
public class IfcControl : IfcObject
{

    /// <summary>
    /// Inverse attributes are not part of the record, so WriteToP21 never writes this list.
    /// </summary>
    [InverseAttribute()]
    public List<IfcRelAssignsToControl>  Controls;

    public IfcControl()
    {
       
    } 

    public override void WriteToP21(StreamWriter p21File)
    {
        p21File.Write(this.GetType().Name.ToUpper());
        p21File.Write("(");
        if(GlobalId==null)
            p21File.Write("$");
        else if (GlobalId.IsDerived)
            p21File.Write ("*");
        else 
            GlobalId.WriteToP21(p21File);
        p21File.Write(",");
        // OwnerHistory is written as a # reference to its instance number and not inline, unlike
        // the other attributes.
        if(OwnerHistory==null)
            p21File.Write("$");
        else if (OwnerHistory.IsDerived)
            p21File.Write ("*");
        else 
            p21File.Write("#" + OwnerHistory.EIN.ToString());
        p21File.Write(",");
        if(Name==null)
            p21File.Write("$");
        else if (Name.IsDerived)
            p21File.Write ("*");
        else 
            Name.WriteToP21(p21File);
        p21File.Write(",");
        if(Description==null)
            p21File.Write("$");
        else if (Description.IsDerived)
            p21File.Write ("*");
        else 
            Description.WriteToP21(p21File);
        p21File.Write(",");
        if(ObjectType==null)
            p21File.Write("$");
        else if (ObjectType.IsDerived)
            p21File.Write ("*");
        else 
            ObjectType.WriteToP21(p21File);
        p21File.Write(")");
    }

}
}
