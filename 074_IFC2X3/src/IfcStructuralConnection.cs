/*
 * Represents a structural connection entity and writes it out as a positional P21 record.
 * WriteToP21 writes eight values in a fixed order: the attributes inherited through
 * IfcStructuralItem, from GlobalId through Representation, followed by AppliedCondition. The
 * inverse list ConnectsStructuralMembers is not written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3 {     public class IfcStructuralConnection : IfcStructuralItem {         [ImmediateAttribute]
        public IfcBoundaryCondition AppliedCondition;
        /// <summary>
        /// This list is marked inverse, and WriteToP21 leaves it out of the record it writes.
        /// </summary>
        [InverseAttribute]
        public List<IfcRelConnectsStructuralMember> ConnectsStructuralMembers;
        /// <summary>
        /// ObjectPlacement, Representation and AppliedCondition are entity references, so a set
        /// value is written as "#" and its EIN, for example "#42" for EIN 42. Attributes such as
        /// Name write their own value inline instead. A null value gives "$" and IsDerived gives
        /// "*", so every position is filled and readers can match values by their index.
        /// </summary>
        public IfcStructuralConnection() {         }         public override void WriteToP21(StreamWriter p21File)         {             p21File.Write(this.GetType().Name.ToUpper());             p21File.Write("(");             if(GlobalId == null)                  p21File.Write("$");             else if(GlobalId.IsDerived)                  p21File.Write("*");             else GlobalId.WriteToP21(p21File);             p21File.Write(",");             if(OwnerHistory == null)                  p21File.Write("$");             else if(OwnerHistory.IsDerived)                  p21File.Write("*");             else p21File.Write("#" + OwnerHistory.EIN.ToString());             p21File.Write(",");             if(Name == null)                  p21File.Write("$");             else if(Name.IsDerived)                  p21File.Write("*");             else Name.WriteToP21(p21File);             p21File.Write(",");             if(Description == null)                  p21File.Write("$");             else if(Description.IsDerived)                  p21File.Write("*");             else Description.WriteToP21(p21File);             p21File.Write(",");             if(ObjectType == null)                  p21File.Write("$");             else if(ObjectType.IsDerived)                  p21File.Write("*");             else ObjectType.WriteToP21(p21File);             p21File.Write(",");             if(ObjectPlacement == null)                  p21File.Write("$");             else if(ObjectPlacement.IsDerived)                  p21File.Write("*");             else p21File.Write("#" + ObjectPlacement.EIN.ToString());             p21File.Write(",");             if(Representation == null)                  p21File.Write("$");             else if(Representation.IsDerived)                  p21File.Write("*");             else p21File.Write("#" + Representation.EIN.ToString());             p21File.Write(",");             if(AppliedCondition == null)                  p21File.Write("$");             else if(AppliedCondition.IsDerived)                  p21File.Write("*");             else p21File.Write("#" + AppliedCondition.EIN.ToString());             p21File.Write(")");         }     } }
