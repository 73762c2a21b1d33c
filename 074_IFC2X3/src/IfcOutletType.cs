/*
 * Defines an outlet type as a flow terminal type with one extra enumerated attribute,
 * PredefinedType, and writes it out as one text entity. WriteToP21 appends to the caller's writer
 * without flushing or closing it, and produces the upper-cased name and ten comma-separated values
 * in a fixed order.
 */
using System;
using System.IO;

using System.Linq;
using System.Runtime;



using EbInstanceModel;
using IFCBase;

namespace IFC2X3
{
    public class IfcOutletType : IfcFlowTerminalType
    {
        [ImmediateAttribute]
        public IfcOutletTypeEnum PredefinedType;

        public IfcOutletType()
            : base()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {

   // For this class the record begins with IFCOUTLETTYPE( because GetType(), not a literal,
   // supplies the name.
   p21File.Write(this.GetType().Name.ToUpper() +"(");
      if (GlobalId==null)
      p21File.Write("$");
      else if (GlobalId.IsDerived)
      p21File.Write("*");
      else  GlobalId .WriteToP21(p21File);
      p21File.Write(",");



      // Only this attribute is written as a reference: an EIN of 3 produces #3.
      if (OwnerHistory==null)
      p21File.Write("$");
      else if (OwnerHistory.IsDerived)
      p21File.Write("*");
      else p21File.Write("#" + OwnerHistory.EIN);


      p21File.Write(",");



      if (Name==null)
      p21File.Write("$");
      else if (Name.IsDerived)
      p21File.Write("*");
      else  Name .WriteToP21(p21File);
      p21File.Write(",");



      if (Description==null)
      p21File.Write("$");
      else if (Description.IsDerived)
      p21File.Write("*");
      else  Description .WriteToP21(p21File);
      p21File.Write(",");



      if (ApplicableOccurrence==null)
      p21File.Write("$");
      else if (ApplicableOccurrence.IsDerived)
      p21File.Write("*");
      else  ApplicableOccurrence .WriteToP21(p21File);
      p21File.Write(",");



       // The lists are converted with ToList and written by their own writer, with no placeholder
       // branch.
       HasPropertySets .  ToList <IFC2X3.IfcPropertySetDefinition>() .WriteToP21( p21File);

      p21File.Write(",");



       RepresentationMaps .  ToList <IFC2X3.IfcRepresentationMap>() .WriteToP21( p21File);

      p21File.Write(",");



      if (Tag==null)
      p21File.Write("$");
      else if (Tag.IsDerived)
      p21File.Write("*");
      else  Tag .WriteToP21(p21File);
      p21File.Write(",");



      if (ElementType==null)
      p21File.Write("$");
      else if (ElementType.IsDerived)
      p21File.Write("*");
      else  ElementType .WriteToP21(p21File);
      p21File.Write(",");



      // The last value carries no trailing comma, so adding an attribute after it also means
      // adding a separator before it.
      if (PredefinedType==null)
      p21File.Write("$");
      else if (PredefinedType.IsDerived)
      p21File.Write("*");
      else  PredefinedType .WriteToP21(p21File);

      p21File.Write(")");
        }

    }
}
