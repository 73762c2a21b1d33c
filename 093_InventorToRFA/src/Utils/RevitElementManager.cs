/*
 * Keeps one lookup table per kind of created Revit element, keyed by a uint id, so that later
 * steps can find the Revit object made for an id. The kinds are sketch planes, curves, reference
 * planes, family parameters, features, solid bodies, materials and connectors. Each kind has a
 * Register method that stores the element and a Find method that returns it. The tables are
 * separate, so the same id may be registered in several of them, and all start empty and last as
 * long as the manager.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace InventorToRFA.Utils
{
    /// <summary>
    /// Implementation of the IRevitElementManager interface.
    /// </summary>
    internal class RevitElementManager : IRevitElementManager
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="familyDocument"></param>
        public RevitElementManager(Document familyDocument)
        {
            _familyDocument = familyDocument;
        }

        /// <summary>
        /// Each Find method uses TryGetValue, which leaves the out value null on a miss, so an
        /// unknown id returns null instead of throwing.
        /// </summary>
        public ReferencePlane FindReferencePlane(uint elementId)
        {
            ReferencePlane referencePlane;
            _referencePlaneDict.TryGetValue(elementId, out referencePlane);
            return referencePlane;
        }
        /// <summary>
        /// Each Register method except RegisterSolidBody uses Dictionary.Add, so registering an id
        /// a second time throws ArgumentException.
        /// </summary>
        public void RegisterReferencePlane(uint id, ReferencePlane element)
        {
            _referencePlaneDict.Add(id, element);
        }


        #region IRevitElementManager members
        public ModelCurve FindReferenceCurve(uint id)
        {
            ModelCurve referenceCurve = null;
            _sketchEntityDict.TryGetValue(id, out referenceCurve);
            return referenceCurve;
        }
        public void RegisterReferenceCurve(uint id, ModelCurve referenceCurve)
        {
            _sketchEntityDict.Add(id, referenceCurve);
        }
        public SketchPlane FindSketchPlane(uint id)
        {
            SketchPlane sketchPlane = null;
            _sketchPlaneDict.TryGetValue(id, out sketchPlane);
            return sketchPlane;
        }

        public void RegisterSketchPlane(uint id, SketchPlane sketchPlane)
        {
            _sketchPlaneDict.Add(id, sketchPlane);
        }
        public FamilyParameter FindFamilyParameter(uint id)
        {
            FamilyParameter param = null;
            _familyParameterDict.TryGetValue(id, out param);
            return param;
        }

        public void RegisterFamilyParameter(uint id, FamilyParameter familyParameter)
        {
            _familyParameterDict.Add(id, familyParameter);
        }

        // Features
        public CombinableElement FindFeature(uint id)
        {
            CombinableElement feature = null;
            _featureDict.TryGetValue(id, out feature);
            return feature;
        }
        public void RegisterFeature(uint id, CombinableElement combinableElement)
        {
            _featureDict.Add(id, combinableElement);
        }

        // SolidBodys
        public CombinableElement FindSolidBody(uint id)
        {
            CombinableElement solidBody = null;
            _solidBodyDict.TryGetValue(id, out solidBody);
            return solidBody;
        }

        /// <summary>
        /// Removing first means a second solid body for the same id replaces the first instead of
        /// throwing. Remove on an id that is not present does nothing, so the first registration
        /// also works.
        /// </summary>
        public void RegisterSolidBody(uint id, CombinableElement solidBody)
        {
            _solidBodyDict.Remove(id);
            _solidBodyDict.Add(id, solidBody);
        }

        public Material FindMaterial(uint id)
        {
            Material material = null;
            _materialDict.TryGetValue(id, out material);
            return material;
        }
        public void RegisterMaterial(uint id, Material material)
        {
            _materialDict.Add(id, material);
        }

        public ConnectorElement FindConnectorElement(uint id)
        {
            ConnectorElement connectorElem = null;
            _connectorDict.TryGetValue(id, out connectorElem);
            return connectorElem;
        }
        public void RegisterConnectorElement(uint id, ConnectorElement connectorElement)
        {
            _connectorDict.Add(id, connectorElement);
        }
        #endregion

        #region Private Member variables
        private Document _familyDocument;
        // sketch plane dictionary
        Dictionary<uint, SketchPlane> _sketchPlaneDict = new Dictionary<uint, SketchPlane>();
        // sketch entity dictionary
        Dictionary<uint, ModelCurve> _sketchEntityDict = new Dictionary<uint, ModelCurve>();
        // Reference planes
        Dictionary<uint, ReferencePlane> _referencePlaneDict = new Dictionary<uint, ReferencePlane>();
        // family parameter dictionary
        Dictionary<uint, FamilyParameter> _familyParameterDict = new Dictionary<uint, FamilyParameter>();
        // Revit feature dictionary
        Dictionary<uint, CombinableElement> _featureDict = new Dictionary<uint, CombinableElement>();
        // Revit solid body dictionary
        Dictionary<uint, CombinableElement> _solidBodyDict = new Dictionary<uint, CombinableElement>();
        // Material dictionary
        Dictionary<uint, Material> _materialDict = new Dictionary<uint, Material>();
        // Connector Element dictionary
        Dictionary<uint, ConnectorElement> _connectorDict = new Dictionary<uint, ConnectorElement>();
        #endregion
    }
}
