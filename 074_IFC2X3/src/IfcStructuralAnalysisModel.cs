/*
 * Represents a structural analysis model entity and writes it out as a single positional record in
 * a STEP Part 21 (P21) exchange file. The fields add four attributes to those inherited through
 * IfcSystem. WriteToP21 writes the inherited attributes first and these four after them, always in
 * the same fixed order, because P21 readers identify attributes by position rather than by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3 {     public class IfcStructuralAnalysisModel : IfcSystem {         [ImmediateAttribute]
        public IfcAnalysisModelTypeEnum PredefinedType;
        /// <summary>
        /// This is an entity reference. A set value is written as "#" followed by its EIN rather
        /// than inline, the same way OwnerHistory is written.
        /// </summary>
        [ImmediateAttribute]
        public IfcAxis2Placement3D OrientationOf2DPlane;
        /// <summary>
        /// The whole list is handed to its own WriteToP21 call, so it skips the "$" and "*" checks
        /// that single attributes go through.
        /// </summary>
        [ImmediateAttribute]
        public List<IfcStructuralLoadGroup> LoadedBy;
        /// <summary>
        /// Written the same way as LoadedBy, as the last value in the record.
        /// </summary>
        [ImmediateAttribute]
        public List<IfcStructuralResultGroup> HasResults;
        /// <summary>
        /// Each attribute is written as "$" when it is null and as "*" when it is flagged
        /// IsDerived. Otherwise an entity-typed value becomes a "#EIN" reference, for example "#5"
        /// for an OwnerHistory with EIN 5, and any other value writes itself. Commas separate the
        /// values and ")" closes the record. The record name comes from the runtime type, so an
        /// instance of a subclass writes its own upper-cased name.
        /// </summary>
        public IfcStructuralAnalysisModel() {         }         public override void WriteToP21(StreamWriter p21File)         {             p21File.Write(this.GetType().Name.ToUpper());             p21File.Write("(");             if(GlobalId == null)                  p21File.Write("$");             else if(GlobalId.IsDerived)                  p21File.Write("*");             else GlobalId.WriteToP21(p21File);             p21File.Write(",");             if(OwnerHistory == null)                  p21File.Write("$");             else if(OwnerHistory.IsDerived)                  p21File.Write("*");             else p21File.Write("#" + OwnerHistory.EIN.ToString());             p21File.Write(",");             if(Name == null)                  p21File.Write("$");             else if(Name.IsDerived)                  p21File.Write("*");             else Name.WriteToP21(p21File);             p21File.Write(",");             if(Description == null)                  p21File.Write("$");             else if(Description.IsDerived)                  p21File.Write("*");             else Description.WriteToP21(p21File);             p21File.Write(",");             if(ObjectType == null)                  p21File.Write("$");             else if(ObjectType.IsDerived)                  p21File.Write("*");             else ObjectType.WriteToP21(p21File);             p21File.Write(",");             if(PredefinedType == null)                  p21File.Write("$");             else if(PredefinedType.IsDerived)                  p21File.Write("*");             else PredefinedType.WriteToP21(p21File);             p21File.Write(",");             if(OrientationOf2DPlane == null)                  p21File.Write("$");             else if(OrientationOf2DPlane.IsDerived)                  p21File.Write("*");             else p21File.Write("#" + OrientationOf2DPlane.EIN.ToString());             p21File.Write(",");             LoadedBy.WriteToP21(p21File);             p21File.Write(",");             HasResults.WriteToP21(p21File);             p21File.Write(")");         }     } }
