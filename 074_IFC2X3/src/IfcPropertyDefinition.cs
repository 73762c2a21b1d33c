using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Root entity for a definition of properties of an object. It is generalized to be the entity used to assign properties more generically.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>
    /// NOTE The <code>IfcPropertySetDefinition</code> provides for the definition of properties for occurrences of objects through the express inheritance mechanism. Using asserted inheritance this entity and related entities can also be used to create properties for use by all occurrences of an object type, but application of such types for this purpose is normally reserved solely for the capabilist to avoid any possible confusion between the different results which can be generated.
    /// </para>
    /// </remarks>
    public class IfcPropertyDefinition : IfcRoot
    {
        /// <summary>
        /// References to <code>IfcRelAssociates</code> setting the association relations, which relate the assigned <code>IfcValue</code> to a source represented in other resources, such as external documents or to another <code>IfcRoot</code> or <code>IfcProperty</code>. A property that is assigned into a property set may not have additional associations to other documents.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// References to <code>IfcRelAssociates</code> setting the association relations, which relate the assigned <code>IfcValue</code> to a source represented in other resources, such as external documents or to another <code>IfcRoot</code> or <code>IfcProperty</code>. A property that is assigned into a property set may not have additional associations to other documents.
        /// </para>
        /// </remarks>
        [InverseAttribute()]
        public List<IfcRelAssociates> HasAssociations;

        /// <summary>Constructor for IfcPropertyDefinition</summary>
        public IfcPropertyDefinition()
        {
        }

        /// <summary>
        /// Writes the four IfcRoot attributes: GlobalId, OwnerHistory, Name and Description. The
        /// inverse HasAssociations is never written.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // Subclasses that keep this method write only these four values under their own
            // upper-cased name.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //write out attributes
            if (GlobalId == null) p21File.Write("$");
            else if (GlobalId.IsDerived) p21File.Write("*");
            else { GlobalId.WriteToP21(p21File); }
            p21File.Write(",");
            // OwnerHistory is written as a "#EIN" reference, while GlobalId, Name and Description
            // are written inline.
            if (OwnerHistory == null) p21File.Write("$");
            else if (OwnerHistory.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + OwnerHistory.EIN); }
            p21File.Write(",");
            if (Name == null) p21File.Write("$");
            else if (Name.IsDerived) p21File.Write("*");
            else { Name.WriteToP21(p21File); }
            p21File.Write(",");
            if (Description == null) p21File.Write("$");
            else if (Description.IsDerived) p21File.Write("*");
            else { Description.WriteToP21(p21File); }
            // The record closes after Description, giving four slots.
            p21File.Write(")");
        }
    }
}
