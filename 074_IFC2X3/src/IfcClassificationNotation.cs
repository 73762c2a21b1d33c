namespace IFC2X3
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 4.3.18 IfcClassificationNotation (deprecated - exists for compatibility only)
    /// </para>
    /// <para>
    /// This entity is part of the classification system provided by IFC classification entities. It supports classification quantities of two dimensions (rows and columns). The rows and columns are identified by the encoding attribute Notation, other attributes to collect the associated entities, quantities and reference costs for the construction calculation. The list of notations is present as array for notations of the rows of the array. The array is used to hold a two dimensional classification quantity.
    /// </para>
    /// <para>
    /// NOTE  IFC implementations are recommended to use the IfcClassificationNotationFacets directly instead of IfcClassificationNotation entity.
    /// </para>
    /// <para>
    /// HISTORY  Deprecated in IFC2x2. Do not implement this entity, use IfcClassificationNotation directly to provide classification notation items.
    /// The name collides with the SQL Type Notation. Therefore, deprecated.  This entity is no longer used in IFC 2x2.
    /// </para>
    /// </summary>
    public class IfcClassificationNotation : P21Instance
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcClassificationNotation()
        {
        }
        
        [ImmediateAttribute] 
        public List<IfcClassificationNotationFacet> NotationFacets;
        
        /// <summary>
        /// *
        /// </summary>
        /// <param name="p21File">
        /// *
        /// </param>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // The whole record is one list; NotationFacets must be non-null or the write throws.
            this.NotationFacets.WriteToP21(p21File);
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcClassificationNotation
} //namespace IFC2X3
