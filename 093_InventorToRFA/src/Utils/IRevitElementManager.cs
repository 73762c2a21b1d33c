/*
 * Maps the unsigned ids of a part description's items to the host elements made for them. There is
 * one Register and Find pair per kind: reference planes, reference curves, sketch planes, family
 * parameters, features, solid bodies, materials and connectors. ConnectorLinkCreator treats a null
 * from FindConnectorElement as a connector that was not created.
 */
using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    /// <summary>
    /// The host elements made for the part description's items, by the items' ids.
    /// </summary>
    internal interface IRevitElementManager
    {
        ReferencePlane FindReferencePlane(uint elementId);
        void RegisterReferencePlane(uint id, ReferencePlane element);
        ModelCurve FindReferenceCurve(uint id);
        void RegisterReferenceCurve(uint id, ModelCurve referenceCurve);
        SketchPlane FindSketchPlane(uint id);
        void RegisterSketchPlane(uint id, SketchPlane sketchPlane);
        FamilyParameter FindFamilyParameter(uint id);
        void RegisterFamilyParameter(uint id, FamilyParameter familyParameter);
        CombinableElement FindFeature(uint id);
        void RegisterFeature(uint id, CombinableElement combinableElement);
        CombinableElement FindSolidBody(uint id);
        void RegisterSolidBody(uint id, CombinableElement solidBody);
        Material FindMaterial(uint id);
        void RegisterMaterial(uint id, Material material);
        ConnectorElement FindConnectorElement(uint id);
        void RegisterConnectorElement(uint id, ConnectorElement connectorElement);
    }
}
