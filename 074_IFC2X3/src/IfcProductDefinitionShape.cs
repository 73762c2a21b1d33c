using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// The tessellation or solid model definition of the shape of all types of products.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>
    /// This entity is used to show data for board, moreover, for contour line, final figure, tessellation fancy solid model, and CSG model. It is possible to send the information about a product appearance data to the receiving application. And it is assumed that wall, slab, and column are basic elements here. 
    /// </para>
    /// <para>
    /// Whole shape of a product is the aggregated data of the representation (of <code>IfcShapeRepresentation</code>) showing contour line, surface, solid, and so on. This aggregation is called <code>IfcProductDefinitionShape</code>. <code>IfcProductRepresentation</code> is an entity, which can have many representations. It collects the representation about a shape of a product for 2-dimensionalaspect and 3-dimensional aspect in case of product having 2D and 3Dshape together.
    /// </para>
    /// </remarks>
    public class IfcProductDefinitionShape : IfcProductRepresentation
    {


        /// <summary>
        /// Reference to the <code>IfcProduct</code> that uses this <code>IfcProductDefinitionShape</code> as its shape description. It is offered for box model of physical object, especially.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// Reference to the <code>IfcProduct</code> that uses this <code>IfcProductDefinitionShape</code> as its shape description. It is offered for box model of physical object, especially.The shape of a product includes the <code>IfcProductDefinitionShape</code> and its <code>IfcShapeRepresentations</code>. An <code>IfcProduct's</code> shape can also have an infinite number of <code>IfcPropertySets</code> that relate to the shape that is in turn can have an infinite number of <code>IfcPropertySets</code>.
        /// </para>
        /// </remarks>
        [InverseAttribute()]
        public List<IfcProduct> ShapeOfProduct;

        /// <summary>
        /// Optional <code>IfcShapeAspect</code> provided as a supplement to the shape aspect definitions from the <code>IfcProductDefinitionshape</code>
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>
        /// Optional <code>IfcShapeAspect</code> provided as a supplement to the shape aspect definitions from the <code>IfcProductDefinitionshape</code>.This <code>IfcShapeAspect</code> is defined for further more small portion in the Product, so that <code>IfcPropertySet</code> can be assigned
        /// </para>
        /// </remarks>
        [InverseAttribute()]
        public List<IfcShapeAspect> HasShapeAspects;


        /// <summary>Constructor for IfcProductDefinitionShape</summary>
        public IfcProductDefinitionShape()
        {
        }

        /// <summary>
        /// Writes Name, Description and the Representations list. The inverses ShapeOfProduct and
        /// HasShapeAspects are left out of the record.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // The keyword comes from the runtime type name, upper-cased, so renaming the class
            // changes the entity name in the file.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //write out attributes
            if (Name == null) p21File.Write("$");
            else if (Name.IsDerived) p21File.Write("*");
            else { Name.WriteToP21(p21File); }
            p21File.Write(",");
            if (Description == null) p21File.Write("$");
            else if (Description.IsDerived) p21File.Write("*");
            else { Description.WriteToP21(p21File); }
            p21File.Write(",");
            // Representations has no null check here, unlike Name and Description. The list must
            // be set before writing, even if it is empty.
            Representations.WriteToP21(p21File);
            p21File.Write(")");
        }
        /// <summary>
        /// Obsolete create function - Prefer to use the SEM definitions
        /// </summary>
        [Obsolete("Use Create function of ExtrudedGeometry in SEM definition")]
        public static IfcProductDefinitionShape CreateExtruded(IfcRepresentationContext representationContext, IfcProfileDef ifcProfileDef, IfcAxis2Placement3D placement3D, IfcDirection direction, double depth)
        {
            // Builds a single extrusion of the profile along the given direction for the given
            // depth, placed by placement3D. The depth is cast to IfcPositiveLengthMeasure, so it
            // is meant to be greater than zero.
            var extrudedSolid = new IfcExtrudedAreaSolid
            {
                SweptArea = ifcProfileDef,
                Position = placement3D,
                ExtrudedDirection = direction,
                Depth = (IfcPositiveLengthMeasure)depth
            };

            // The "Body" identifier together with the "SweptSolid" type labels this representation
            // as an extruded solid body. The context passed in becomes its ContextOfItems.
            var shapeRep = new IfcShapeRepresentation
            {
                ContextOfItems = representationContext,
                RepresentationIdentifier = (IfcLabel)"Body",
                RepresentationType = (IfcLabel)"SweptSolid",
                Items = new List<IfcRepresentationItem>()
            };
            // The solid is the only item, so the representation holds exactly one swept solid.
            shapeRep.Items.Add(extrudedSolid);
            
            // Name and Description stay null, so they are written as "$" later on.
            var productDefShape = new IfcProductDefinitionShape
            {
                Representations = new List<IfcRepresentation>()
            };
            // Exactly one representation is added. Callers that need further representations
            // append them to this list afterwards.
            productDefShape.Representations.Add(shapeRep);
            // The returned objects have no EIN yet. They must be registered with the model before
            // any record that refers to them is written.
            return productDefShape;
        }
    }
}
