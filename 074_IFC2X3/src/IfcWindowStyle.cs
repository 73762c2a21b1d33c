/*
 * Holds a window style's construction type, operation type and two BOOLEAN flags, and writes the
 * object as one P21 record. Writing emits the inherited type-product attributes first, from
 * GlobalId through Tag, then the four attributes declared here. All of them go into one
 * parenthesised, comma-separated positional list. Single values follow a three-way rule: $ for
 * null, * for derived, otherwise the value. The two inherited lists are written directly.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcWindowStyle : IfcTypeProduct
    {
        #region Attributes
        #region ConstructionType
        /// <summary>
        /// Attribute ConstructionType : IfcWindowStyleConstructionEnum
        /// </summary>
        [EbInstanceModel.Immediate]
        public IfcWindowStyleConstructionEnum ConstructionType;
        #endregion

        #region OperationType
        /// <summary>
        /// Attribute OperationType : IfcWindowStyleOperationEnum
        /// </summary>
        [EbInstanceModel.Immediate]
        public IfcWindowStyleOperationEnum OperationType;
        #endregion

        #region ParameterTakesPrecedence
        /// <summary>
        /// Attribute ParameterTakesPrecedence : BOOLEAN
        /// </summary>
        [EbInstanceModel.Immediate]
        public EbInstanceModel.BOOLEAN ParameterTakesPrecedence;
        #endregion

        #region Sizeable
        /// <summary>
        /// Attribute Sizeable : BOOLEAN
        /// </summary>
        [EbInstanceModel.Immediate]
        public EbInstanceModel.BOOLEAN Sizeable;
        #endregion
        #endregion


        /// <summary>
        /// The order of writes must match the entity's attribute order: ten single values and two
        /// lists, twelve parameters separated by eleven commas.
        /// </summary>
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
            // OwnerHistory is the only parameter in this record written as a reference, # followed
            // by the owner-history instance's EIN, instead of by calling its WriteToP21.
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
            if(ApplicableOccurrence == null)
                p21File.Write("$");
            else if(ApplicableOccurrence.IsDerived == true)
                p21File.Write("*");
            else
                ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            // HasPropertySets and RepresentationMaps skip the $ and * test and go straight to the
            // list's WriteToP21. What appears at these positions for an empty list is decided by
            // that method.
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if(Tag == null)
                p21File.Write("$");
            else if(Tag.IsDerived == true)
                p21File.Write("*");
            else
                Tag.WriteToP21(p21File);
            p21File.Write(",");
            // ConstructionType and OperationType are checked against null like any other value, so
            // either enum attribute can be left unset and still produce a $ in its slot.
            if(ConstructionType == null)
                p21File.Write("$");
            else if(ConstructionType.IsDerived == true)
                p21File.Write("*");
            else
                ConstructionType.WriteToP21(p21File);
            p21File.Write(",");
            if(OperationType == null)
                p21File.Write("$");
            else if(OperationType.IsDerived == true)
                p21File.Write("*");
            else
                OperationType.WriteToP21(p21File);
            p21File.Write(",");
            // The two BOOLEAN flags use the same rule. If Tag and all four attributes declared
            // here are null, the record ends with ,$,$,$,$,$).
            if(ParameterTakesPrecedence == null)
                p21File.Write("$");
            else if(ParameterTakesPrecedence.IsDerived == true)
                p21File.Write("*");
            else
                ParameterTakesPrecedence.WriteToP21(p21File);
            p21File.Write(",");
            if(Sizeable == null)
                p21File.Write("$");
            else if(Sizeable.IsDerived == true)
                p21File.Write("*");
            else
                Sizeable.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
