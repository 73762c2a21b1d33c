/*
 * Holds an action request, which is a control object with one added attribute, RequestID, and
 * writes it as a STEP Part 21 record. WriteToP21 emits the upper-cased class name, then the five
 * inherited attributes and RequestID, in that order and separated by commas. The position of each
 * value is its identity in the record, so the order must not change.
 */
using System;
using EbInstanceModel;
using System.IO;



namespace IFC2X3
{
public class IfcActionRequest : IfcControl
{

    [ImmediateAttribute()]
    public IfcIdentifier  RequestID;

    public IfcActionRequest()
    {
       
    } 

    public override void WriteToP21(StreamWriter p21File)
    {
        // GetType() gives the runtime class, so a subclass that does not override this method
        // still writes its own name.
        p21File.Write(this.GetType().Name.ToUpper());
        p21File.Write("(");
        if(GlobalId==null)
            p21File.Write("$");
        else if (GlobalId.IsDerived)
            p21File.Write ("*");
        else 
            GlobalId.WriteToP21(p21File);
        p21File.Write(",");
        // OwnerHistory is an entity, so only a reference is written: # and its instance number
        // EIN, e.g. #12, never its contents.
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
        p21File.Write(",");
        // RequestID comes last, after every inherited attribute, because it is the only attribute
        // this class adds.
        if(RequestID==null)
            p21File.Write("$");
        else if (RequestID.IsDerived)
            p21File.Write ("*");
        else 
            RequestID.WriteToP21(p21File);
        p21File.Write(")");
    }

}
}
