/*
 * Writes a styled presentation layer: the four layer-assignment slots, then three LOGICAL flags
 * and a list of styles, eight slots in all. Both lists are written without a null check.
 */
using System;
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcPresentationLayerWithStyle : IfcPresentationLayerAssignment
    {
        // Attributes
        [ImmediateAttribute]
        public LOGICAL LayerOn;

        [ImmediateAttribute]
        public LOGICAL LayerFrozen;

        [ImmediateAttribute]
        public LOGICAL LayerBlocked;

        [ImmediateAttribute]
        public List<IfcPresentationStyleSelect> LayerStyles;


        public IfcPresentationLayerWithStyle() { }

        override public void WriteToP21(StreamWriter p21File)
        {
            // This method re-writes every inherited slot instead of calling the base method, since
            // the base would close the parentheses after four slots. Any change to the parent's
            // slot order must be mirrored here.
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
            // AssignedItems and LayerStyles must both be non-null here, since neither has a null
            // branch.
            AssignedItems.WriteToP21(p21File);
            p21File.Write(",");
            if (Identifier == null)
                p21File.Write("$");
            else if (Identifier.IsDerived)
                p21File.Write("*");
            else
                Identifier.WriteToP21(p21File);
            p21File.Write(",");
            // LayerOn, LayerFrozen and LayerBlocked are compared to null, so LOGICAL is a
            // reference type here and an unset flag prints "$".
            if (LayerOn == null)
                p21File.Write("$");
            else if (LayerOn.IsDerived)
                p21File.Write("*");
            else
                LayerOn.WriteToP21(p21File);
            p21File.Write(",");
            if (LayerFrozen == null)
                p21File.Write("$");
            else if (LayerFrozen.IsDerived)
                p21File.Write("*");
            else
                LayerFrozen.WriteToP21(p21File);
            p21File.Write(",");
            if (LayerBlocked == null)
                p21File.Write("$");
            else if (LayerBlocked.IsDerived)
                p21File.Write("*");
            else
                LayerBlocked.WriteToP21(p21File);
            p21File.Write(",");
            LayerStyles.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcPresentationLayerWithStyle
}
