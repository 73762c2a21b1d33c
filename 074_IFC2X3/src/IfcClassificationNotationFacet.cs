namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 4.3.??? IfcClassificationNotationFacet
    /// </para>
    /// <para>
    /// Desribes for a particular matrix as associated with the IFC instance that can described a classification item, e.g. IfcPropertySingleValue storing the classification notation as string. This entity is part of the classification system provided by IFC classification entities. It supports classification quantities of arbitrary numbers of: indexed by an array structure that is defined in IfcClassification. The notation as specified by this instance is then found if all notation matrix indices are combented together using separation slashes, like 13.39.23.
    /// 
    /// NOTE   IFC instances using IfcClassificationNotationFacets may use any IfcValue as concept and quantity for the classification associations specified. 
    /// 
    /// HISTORY New entity in IFC2x.
    /// </para>
    /// </summary>
    public class IfcClassificationNotationFacet : P21Instance
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcClassificationNotationFacet()
        {
        }
        
        /// The notation value for the specific facet. This is equivant to getting the notation of one of the indices of the notation matrix.
        [ImmediateAttribute] 
        public IfcLabel NotationValue;
        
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
            // The record holds one field, the facet's notation label.
            if (this.NotationValue == null) p21File.Write("$");
            else if (this.NotationValue.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.NotationValue.WriteToP21(p21File);
            }
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcClassificationNotationFacet
} //namespace IFC2X3
