using System;
using System.IO;
using System.Linq;
using EbInstanceModel;



namespace IFC2X3
{
    /// <summary>
    /// The spatial construct IfcSpace is surrounded by construct elements like IfcWall, IfcSlab, and others. In the spatial construct its bounding elements are represented by the IfcRelSpaceBoundary instance. It is an association between IfcSpace and IfcElement. Note that this association exists also without a shape (ConnectionGeometry)
    /// The relationship object has in addition attributes for the spatial boundary condition when the boundary element is not present or is virtual, as well as attribute for the boundary location (whether the boundary is overlapping the space or lies internally). 
    /// </summary>
    public class IfcRelSpaceBoundary : IfcRelConnects {
        /// <summary>
        /// Reference to the spatial structure element that is constrained by the boundary.
        /// </summary>
        [ImmediateAttribute]public IfcSpace  RelatingSpace;

        /// <summary>
        /// Reference to an element that shares (or is planned to share) a boundary with a space. Setting this attribute null designates that there is a boundary visible but that there is no related building element (e.g., the boundary of a core space to a shaft, for which there is no physical thickness).
        /// </summary>
        [ImmediateAttribute]public IfcElement  RelatedBuildingElement;

        /// <summary>
        /// Geometric representation of span of this space boundary that can be used to visually compute the area of the space boundary (e.g. exposed area of external walls or slabs).
        /// </summary>
        [ImmediateAttribute]public IfcConnectionGeometry ConnectionGeometry;

        /// <summary>
        /// Designates whether the element is physically represented (PHYSICAL) or whether it is only virtually present (VIRTUAL). When the value is PHYSICAL then the value of the related building element attribute should be set (different from null).
        /// </summary>
        [ImmediateAttribute]public IfcPhysicalOrVirtualEnum  PhysicalOrVirtualBoundary;

        /// <summary>
        /// The attribute indicates whether the boundary (or its geometric representation stored at the attribute ConnectionGeometry) is overlapping the space (INTERNAL) or lies external (EXTERNAL) to it.
        /// </summary>
        [ImmediateAttribute]public IfcInternalOrExternalEnum  InternalOrExternalBoundary;
        #region P21 file I/O

        /// <summary>
        /// Writes the content of this instance to a P21 StreamWriter
        /// </summary>
        /// <param name="p21File">StreamWriter targeting a P21 file</param>
        public override void WriteToP21(StreamWriter p21File)  {
            // The record starts with the upper-cased runtime type name, so a subclass that
            // inherits this method writes its own entity name rather than IFCRELSPACEBOUNDARY.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // Every attribute follows the same rule: null writes "$", a value flagged IsDerived
            // writes "*", and otherwise the value itself is written. Attribute order is positional
            // in the record, so it has to match the schema order exactly.
            if (GlobalId == null) p21File.Write("$"); else if (GlobalId.IsDerived) p21File.Write("*"); else GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // Entity references are written as "#" plus the EIN of the target, so that instance
            // must also be written to the same file under that number.
            if (OwnerHistory == null) p21File.Write("$"); else if (OwnerHistory.IsDerived) p21File.Write("*"); else p21File.Write("#"+OwnerHistory.EIN);
            p21File.Write(",");
            if (Name == null) p21File.Write("$"); else if (Name.IsDerived) p21File.Write("*"); else Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null) p21File.Write("$"); else if (Description.IsDerived) p21File.Write("*"); else Description.WriteToP21(p21File);
            p21File.Write(",");
            // The four inherited attributes come first, and then this class's own attributes
            // follow in declaration order.
            if (RelatingSpace == null) p21File.Write("$"); else if (RelatingSpace.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatingSpace.EIN);
            p21File.Write(",");
            // A null here writes "$", which marks a boundary that has no related building element.
            if (RelatedBuildingElement == null) p21File.Write("$"); else if (RelatedBuildingElement.IsDerived) p21File.Write("*"); else p21File.Write("#"+RelatedBuildingElement.EIN);
            p21File.Write(",");
            if (ConnectionGeometry == null) p21File.Write("$"); else if (ConnectionGeometry.IsDerived) p21File.Write("*"); else p21File.Write("#"+ConnectionGeometry.EIN);
            p21File.Write(",");
            // The enumeration values write themselves, rather than being written as "#" references
            // like the entity attributes.
            if (PhysicalOrVirtualBoundary == null) p21File.Write("$"); else if (PhysicalOrVirtualBoundary.IsDerived) p21File.Write("*"); else PhysicalOrVirtualBoundary.WriteToP21(p21File);
            p21File.Write(",");
            if (InternalOrExternalBoundary == null) p21File.Write("$"); else if (InternalOrExternalBoundary.IsDerived) p21File.Write("*"); else InternalOrExternalBoundary.WriteToP21(p21File);
            // No terminator is written after the closing parenthesis, so the caller must add
            // whatever ends the record.
            p21File.Write(")");
        }

        #endregion

    } // end class

} // end namespace
