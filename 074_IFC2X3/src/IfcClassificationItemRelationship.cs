namespace IFC2X3
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 4.3.??? IfcClassificationItemRelationship
    /// </para>
    /// <para>
    /// A classification item may either be a root of a classification hierarchy or a leaf in a classification hierarchy.
    /// In a classification hierarchy classification items are associated to each other, where one classification item relates a number of classification items as children (which in turn may have many children) (example: a meeting room is of space type 'workspace'), and it is a child of an item (e.g. meeting room is a 'space').
    /// The relationship of the items is attached by the classification item relationship.
    /// It can be asked for its parent as the roots of hierarchies, the children as the leaves of classification hierarchies. This entity describes only the relationship between two items.
    /// Classification hierarchies as defined by such relationships are directed acyclic graphs which have (usually a finite number of) roots and (usually also a finite number of) leaves.
    /// </para>
    /// <para>
    /// HISTORY  New entity in IFC2x.
    /// </para>
    /// </summary>
    public class IfcClassificationItemRelationship : P21Instance
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcClassificationItemRelationship()
        {
        }
        
        /// Reference to the classification item that is the parent in the classification hierarchy. This is an optional attribute to allow the definition of roots of such hierarchies.
        [ImmediateAttribute] 
        public IfcClassificationItem RelatingItem;
        
        /// List of classification items being the children of this relationship. This relationship may generate a number of items at once.
        [ImmediateAttribute] 
        public List<IfcClassificationItem> RelatedItems;
        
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
            // A null RelatingItem writes "$", which marks this relationship as the root of a
            // hierarchy.
            if (this.RelatingItem == null) p21File.Write("$");
            else if (this.RelatingItem.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                p21File.Write("#" + this.RelatingItem.EIN.ToString());
            }
            p21File.Write(",");
            // RelatedItems is written without a null check, so it must be non-null, even when it
            // holds no items.
            this.RelatedItems.WriteToP21(p21File);
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcClassificationItemRelationship
} //namespace IFC2X3
