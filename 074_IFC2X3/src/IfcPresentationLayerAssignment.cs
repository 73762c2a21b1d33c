/*
 * Writes a presentation layer assignment as a four-slot Part 21 record: Name, Description, the
 * list of assigned items, and Identifier. The optional labels use the "$"/"*"/value rule, while
 * the item list is passed straight to its own WriteToP21.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcPresentationLayerAssignment : P21Instance
    {
        // Attributes
        [ImmediateAttribute]
        public IfcLabel Name;

        [ImmediateAttribute]
        public IfcText Description;

        /// <summary>
        /// This list is written without a null or derived test, so it must be set before WriteToP21
        /// runs.
        /// </summary>
        [ImmediateAttribute]
        public List<IfcLayeredItem> AssignedItems;

        [ImmediateAttribute]
        public IfcIdentifier Identifier;


        public IfcPresentationLayerAssignment() { }

        override public void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else if (Description.IsDerived)
                p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            AssignedItems.WriteToP21(p21File);
            p21File.Write(",");
            // Identifier comes last, after the list, matching the positional order a reader
            // expects. With only the list set, this prints
            // IFCPRESENTATIONLAYERASSIGNMENT($,$,<list>,$).
            if (Identifier == null)
                p21File.Write("$");
            else if (Identifier.IsDerived)
                p21File.Write("*");
            else
                Identifier.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcPresentationLayerAssignment
}
