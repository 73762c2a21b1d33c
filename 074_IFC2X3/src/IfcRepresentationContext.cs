/*
 * Serializes a representation context as a two-value Part 21 record of identifier and type labels.
 * Each label is written inline, as $ when null and * when derived; the inverse list of
 * representations is not written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRepresentationContext : P21Instance
    {
        [ImmediateAttribute]
        public IfcLabel ContextIdentifier;

        [ImmediateAttribute]
        public IfcLabel ContextType;

        [InverseAttribute]
        public List<IfcRepresentation> RepresentationsInContext;

        public IfcRepresentationContext()
        {
        }

        /// <summary>
        /// Subclasses that add attributes must write these two values first, as the geometric
        /// subcontext does, because positions are inherited.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (ContextIdentifier == null)
                p21File.Write("$");
            else if (ContextIdentifier.IsDerived)
                p21File.Write("*");
            else
                ContextIdentifier.WriteToP21(p21File);

            p21File.Write(",");
            if (ContextType == null)
                p21File.Write("$");
            else if (ContextType.IsDerived)
                p21File.Write("*");
            else
                ContextType.WriteToP21(p21File);

            p21File.Write(")");
        }
    }
}
