using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using EbInstanceModel;
using IFC2X3;
using System.Collections.Generic;

namespace IFCPlugin
{
    /// <summary>
    /// Convert the Grid AS element 
    /// </summary>

    abstract class GridConverter : ObjectConverter
    {
        public GridConverter(Grid obj) : base(obj) { }

        /// <summary>
        /// Convert the Grid element in the IFC format
        /// </summary>
        /// <returns>The type of the Grid element outputed</returns>        
        public override IfcProduct Convert()
        {
            Grid aSteelElem = ASObject as Grid;

            IfcGrid ifcElem = new IfcGrid();
            ifcElem.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(aSteelElem);
            ifcElem.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;

            // ObjectPlacement:  AS grid has a  CS
            Matrix3d gridPlacement = aSteelElem.CS;
            IfcObjectPlacement gridObjPlacement = gridPlacement.ToIfcObjectPlacement();
            ifcElem.ObjectPlacement = gridObjPlacement;
            GridElement[] gridElements = null;
            aSteelElem.GetAllElements(ref gridElements);
            CreateGridAxes(gridElements, ifcElem);
            ifcElem.Representation = CreateGridProdDefShape(ifcElem.UAxes);

            // This line in order that connection and other elements can use this grid axes
            // Not very useful now, but could be in the futur
            ContextIFC.Instance.m_MapObjAStoIFC.Add(aSteelElem.ToLongID(), ifcElem);
            EarlyBindingInstanceModel.Add(ifcElem);
            return ifcElem;
        }

        /// <summary>
        /// Create the IFC Axes representation of the grid axe
        /// </summary>
        /// <param name="gridElements">The grid axes</param>
        /// <param name="owningGrid">the grid that will own the axes</param>        
        public static void CreateGridAxes(GridElement[] gridElements, IfcGrid owningGrid)
        {
            // Every element goes into the U axes; no V axes are created, and each axis is given
            // its owning grid as a back-reference.
            owningGrid.UAxes = new List<IfcGridAxis>();
            foreach (GridElement gridElem in gridElements)
            {
                Curve3d axesCurve = null;
                // The curves are taken with identity, so they stay in the coordinates the grid
                // element returns and are placed through the grid's placement.
                gridElem.GetCurve(ref axesCurve, Matrix3d.kIdentity);
                IfcCurve ifcAxisCurve = axesCurve.GetPolyline3d().GetIfcCurve(false);
                IfcGridAxis gridAxe = new IfcGridAxis
                {
                    SameSense = true,
                    AxisCurve = ifcAxisCurve,
                    PartOfU = new List<IfcGrid>(),
                    AxisTag = (IfcLabel)gridElem.GetTextAt(GridElement.eLocation.kStart),
                };
                gridAxe.PartOfU.Add(owningGrid);
                owningGrid.UAxes.Add(gridAxe);
            }
        }

        /// <summary>
        /// Create the IFC Axes representation of the grid axes
        /// </summary>
        /// <param name="gridAxes">The grid axes</param>
        /// <returns>The productdefinitionShape</returns>  
        public static IfcProductDefinitionShape CreateGridProdDefShape(List<IfcGridAxis> gridAxes)
        {
            IfcProductDefinitionShape ifcProductDefinitionShape = new IfcProductDefinitionShape();
            ifcProductDefinitionShape.Representations = new List<IfcRepresentation>();

            IfcGeometricCurveSet ifcGeomCurves = new IfcGeometricCurveSet();
            ifcGeomCurves.Elements = new List<IfcGeometricSetSelect>();
            IfcGeometricSetSelect gridElem;
            foreach (IfcGridAxis axe in gridAxes)
            {
                gridElem = new IfcGeometricSetSelect();
                gridElem.AIfcCurve = axe.AxisCurve;
                ifcGeomCurves.Elements.Add(gridElem);
            }

            IfcShapeRepresentation gridRepresentation = new IfcShapeRepresentation();
            gridRepresentation.RepresentationType = "GeometricCurveSet"; // hard-coded
            gridRepresentation.RepresentationIdentifier = "Axis"; // hard-coded
            gridRepresentation.ContextOfItems = ContextIFC.Instance.IfcGeometricRepresentationContext;
            gridRepresentation.Items = new List<IfcRepresentationItem>();
            gridRepresentation.Items.Add(ifcGeomCurves);

            ifcProductDefinitionShape.Representations.Add(gridRepresentation);
            return ifcProductDefinitionShape;
        }

        /// <summary>
        /// Gets the type of the element from Advance Steel.
        /// Needed for mapping of name between Advance Steel and IFC - specificatioe: IfcGridAxis
        /// </summary>
        /// <returns>The type of the element from Advance Steel</returns>
        public override FilerObject.eObjectType GetElementType()
        {
            return FilerObject.eObjectType.kGridGeneric;
        }

        /// <summary>
        /// Nothing to add for Grid object
        /// </summary>
        /// <param name="ifcElem">The ifc element.</param>
        protected override void AddProperties(IfcProduct ifcElem)
        {
            // Not implemeted. The grid seems, there is no property for this object in IFC schema.
        }
    }
}
