/*
 * Models a pipe segment type, a flow segment type with an enumerated PredefinedType, and writes it
 * as a single text record. WriteToP21 writes the upper-cased class name, ten attribute values in a
 * fixed positional order separated by commas, and a closing parenthesis.
 */
using System;
using System.IO;

using System.Linq;
using System.Runtime;



using EbInstanceModel;
using IFCBase;

namespace IFC2X3
{
    public class IfcPipeSegmentType : IfcFlowSegmentType
    {
        /// <summary>
        /// Written as the final value; the writer checks it for null and IsDerived, as it does the
        /// optional inherited attributes.
        /// </summary>
        [ImmediateAttribute]
        public IfcPipeSegmentTypeEnum PredefinedType;

        public IfcPipeSegmentType()
            : base()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        {

   p21File.Write(this.GetType().Name.ToUpper() +"(");
      // Each optional attribute maps null to $ and a derived value to *, and otherwise writes its
      // own text.
      if (GlobalId==null)
      p21File.Write("$");
      else if (GlobalId.IsDerived)
      p21File.Write("*");
      else  GlobalId .WriteToP21(p21File);
      p21File.Write(",");



      // Written as a #EIN reference, so an owner history with EIN 5 appears as #5.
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



       HasPropertySets .  ToList <IFC2X3.IfcPropertySetDefinition>() .WriteToP21( p21File);

      p21File.Write(",");



       // This list, like HasPropertySets before it, has no $ or * branch.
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



      if (PredefinedType==null)
      p21File.Write("$");
      else if (PredefinedType.IsDerived)
      p21File.Write("*");
      else  PredefinedType .WriteToP21(p21File);

      p21File.Write(")");
        }

    }
}
