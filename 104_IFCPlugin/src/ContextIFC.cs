/*
 * Keeps the shared state of one IFC conversion run in a singleton that is created on first access
 * to Instance and dropped by Reset. Converters fill its maps as they convert objects: products,
 * spatial containers, generated GUIDs, presentation layers, cached profiles and material selects.
 * Afterwards LinkStructure, AddPresentationLayerAssignment and LinkMaterialSelect turn these maps
 * into IFC relationship entities and add them to the early-binding instance model. Those
 * relationship entities read IfcOwnerHistory and GUIDs through Instance, so CreateOwnerHistory
 * should run before any linking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace IFCPlugin
{
    /// <summary>
    /// Import context that is passed between converters
    /// </summary>
    public class ContextIFC
    {
        /// <summary>
        /// When true, GetIfcGloballyUniqueId takes GUIDs for objects from m_MapObj2Guid and records
        /// new ones there, instead of deriving them from the object's own unique id.
        /// </summary>
        bool m_useAS2IFCMap = false;
        /// <summary>
        /// Singleton backing field; it is null until Instance is first read and again after Reset.
        /// </summary>
        static ContextIFC _Instance = null;
        /// <summary>
        /// GetIFcMaterialSelect uses its EqualPoint as the tolerance when it compares layer
        /// thicknesses.
        /// </summary>
        private Tol _tol = new Tol(0.00001, 0.00001);
        /// <summary>
        /// Layer name mapped to every representation assigned to it; filled by
        /// AddRepresentationToLayerMap and emitted by AddPresentationLayerAssignment.
        /// </summary>
        Dictionary<string, List<IFC2X3.IfcRepresentation>> ifcPresentationLayerMap = new Dictionary<string, List<IFC2X3.IfcRepresentation>>();
        public IFC2X3.IfcAxis2Placement IfcWCSAsix2Placement;
        /// <summary>
        /// Profile definitions cached by profile name, so objects that share a name reuse one
        /// IfcProfileDef.
        /// </summary>
        Dictionary<string, IFC2X3.IfcProfileDef> m_profilesDefinition = new Dictionary<string, IFC2X3.IfcProfileDef>();
        /// <summary>
        /// Optional lookup that GetIFCProduct consults only when m_MapObjAStoIFC has no non-null
        /// product for the id.
        /// </summary>
        public Func<ObjectId, IFC2X3.IfcProduct> FallbackProductResolver
        {
            get;
            set;
        }
        /// <summary>
        /// Level object id mapped to its spatial element; LinkStructure treats the entry under
        /// ObjectId.kNull as the default container for objects that no level links.
        /// </summary>
        Dictionary<ObjectId, IFC2X3.IfcSpatialStructureElement> m_MapLevelObjAStoIFC = new Dictionary<ObjectId, IFC2X3.IfcSpatialStructureElement>();
        /// <summary>
        /// Last-resort container in LinkStructure, used only when no ObjectId.kNull entry exists.
        /// </summary>
        IFC2X3.IfcSite m_ifcSite = null;
        /// <summary>
        /// Converted products keyed by ObjectId.ToLongID(); LinkStructure places every entry in
        /// some spatial container.
        /// </summary>
        public Dictionary<long, IFC2X3.IfcProduct> m_MapObjAStoIFC = new Dictionary<long, IFC2X3.IfcProduct>();
        public Dictionary<long, IFC2X3.IfcObjectPlacement> m_MapLocalPlacements = new Dictionary<long, IFC2X3.IfcObjectPlacement>();
        /// <summary>
        /// ASId mapped to a GUID, so that repeated calls for the same object return the same GUID
        /// while UseAS2IFCMap is on.
        /// </summary>
        public Dictionary<long, string> m_MapObj2Guid = new Dictionary<long, string>();
        public bool UseAS2IFCMap { get { return m_useAS2IFCMap; } set { m_useAS2IFCMap = value; } }

        // dictionary cu key = Autodesk.AdvanceSteel.ConstructionTypes.Material.CreateKey(RunName, GradeName, CommercialForm)
        // values sunt o lista cu tipurile IfcMaterialSelecte () asociate cu materialul respectiv
        public Dictionary<string, List<IFC2X3.IfcMaterialSelect>> _MaterialSelectDict = new Dictionary<string, List<IFC2X3.IfcMaterialSelect>>();
        /// <summary>
        /// Each entry here becomes one IfcRelAssociatesMaterial in LinkMaterialSelect, relating the
        /// select to all elements listed for it.
        /// </summary>
        public Dictionary<IFC2X3.IfcMaterialSelect, List<IFC2X3.IfcRoot>> _MapMaterialSelectToElement = new Dictionary<IFC2X3.IfcMaterialSelect, List<IFC2X3.IfcRoot>>();

        public ContextIFC() {}

        public void AddSpatialElemToMap(ObjectId key, IFC2X3.IfcSpatialStructureElement elem)
        {
            // Dictionary.Add throws on a duplicate key, so each level id, and the kNull default,
            // may be registered only once.
            m_MapLevelObjAStoIFC.Add(key, elem);
        }


        /// <summary>
        /// Looks up the map by long id first. The fallback resolver runs only on a miss or a stored
        /// null, and its result is not cached. With neither source available the method returns
        /// null.
        /// </summary>
        public IFC2X3.IfcProduct GetIFCProduct(ObjectId cadID)
        {
            IFC2X3.IfcProduct productIFC = null;
            m_MapObjAStoIFC.TryGetValue(cadID.ToLongID() , out productIFC);
            if (productIFC == null && FallbackProductResolver != null)
            {
                productIFC = FallbackProductResolver(cadID);
            }
            return productIFC;
        }

        public void RemoveIFCProduct(ObjectId cadID)
        {
            // Removing an id that is not present does nothing.
            m_MapObjAStoIFC.Remove(cadID.ToLongID());
        }

        /// <summary>
        /// Wraps each level's converted linked objects in one containment relationship to that
        /// level's element. Every converted product no level claimed goes to the kNull element, or
        /// to the site when there is none. Example: products 1, 2 and 3, one level linking 1 and 4:
        /// 1 goes to the level, 4 is skipped as unconverted, and 2 and 3 go to the default
        /// container.
        /// </summary>
        public void LinkStructure()
        {
            Dictionary<long, IFC2X3.IfcProduct> resultedElements = new Dictionary<long, IFC2X3.IfcProduct>();
            foreach (var item in m_MapLevelObjAStoIFC)
            {
                ObjectId idLevelObj = item.Key;
                if (!idLevelObj.IsNull())
                {
                    // Every key except kNull must open as a LevelObject; otherwise the cast gives
                    // null and the next line throws.
                    var levelObj = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(idLevelObj) as Autodesk.AdvanceSteel.BuildingStructure.LevelObject;
                    List<ObjectId> lObjList = levelObj.LinkedObjectsIds;
                    List<IFC2X3.IfcProduct> objsList = new List<IFC2X3.IfcProduct>();
                    foreach (var link in lObjList)
                    {
                        IFC2X3.IfcProduct link2Ifc = null;
                        // Linked objects that were never converted, or that were removed, have no
                        // product and are skipped.
                        m_MapObjAStoIFC.TryGetValue(link.ToLongID(), out link2Ifc);
                        if (link2Ifc != null)
                        {
                            objsList.Add(link2Ifc);
                            // Records which products already have a container. Add throws if two
                            // levels link the same converted object.
                            resultedElements.Add(link.ToLongID(), link2Ifc);
                        }
                        
                    }
                    // A level with no converted linked objects gets no relationship, because IFC
                    // containment needs at least one element.
                    if (objsList.Count > 0)
                        LinkObjectToIfcSpatialStructElem(objsList, item.Value);
                    
                }
            }

            //link remaining elems
            var remainingElemts = m_MapObjAStoIFC.Keys.Except(resultedElements.Keys).ToDictionary(t => t, t => m_MapObjAStoIFC[t]);
            // When neither a kNull entry nor a site exists, the remaining products are left
            // without a container.
            if (remainingElemts.Count > 0)
            {
                IFC2X3.IfcSpatialStructureElement building = null;
                m_MapLevelObjAStoIFC.TryGetValue(ObjectId.kNull, out building);
                var list2Link = remainingElemts.Values.ToList();
                if (building != null)
                {
                    LinkObjectToIfcSpatialStructElem(list2Link, building);
                }
                else if( m_ifcSite != null )
                {
                    LinkObjectToIfcSpatialStructElem(list2Link, m_ifcSite);
                }
            }
        }

        /// <summary>
        /// A null obj means an entity that has no model object, such as a relationship. It gets a
        /// fresh GUID, or the fixed test GUID when _bAutoTest is set. A model object gets a GUID
        /// derived from its own unique id unless UseAS2IFCMap is on.
        /// </summary>
        public IFC2X3.IfcGloballyUniqueId GetIfcGloballyUniqueId(Autodesk.AdvanceSteel.CADAccess.FilerObject obj = null)
        {
            IFC2X3.IfcGloballyUniqueId id;
            if (obj == null)
            {
                // In test runs a constant GUID keeps the output identical from run to run.
                if (_bAutoTest)
                    id = IFC2X3.IfcGloballyUniqueId.ConvertToIfcGuid(IFC2X3.IfcGloballyUniqueId.ConvertToGuid(ConstantsIFC.hardCodedForAutotestGUID));
                else
                    id = IFC2X3.IfcGloballyUniqueId.NewGuid();
            }   
            else if(!UseAS2IFCMap)
                id = IFC2X3.IfcGloballyUniqueId.ConvertToIfcGuid(obj.GetUniqueId());
            else
            {
                string strVal;
                // A GUID already recorded for this ASId is reused, so the object keeps one
                // identity across calls.
                if (m_MapObj2Guid.TryGetValue(obj.ASId, out strVal))
                    id = IFC2X3.IfcGloballyUniqueId.ConvertToIfcGuid(IFC2X3.IfcGloballyUniqueId.ConvertToGuid(strVal));                
                else
                {
                    if (_bAutoTest)
                        id = IFC2X3.IfcGloballyUniqueId.ConvertToIfcGuid(IFC2X3.IfcGloballyUniqueId.ConvertToGuid(ConstantsIFC.hardCodedForAutotestGUID));
                    else
                    {
                        id = IFC2X3.IfcGloballyUniqueId.NewGuid();
                        // Only newly generated GUIDs are recorded. In test runs the fixed GUID is
                        // returned without being stored.
                        m_MapObj2Guid.Add(obj.ASId, id);
                    }
                }
            }            
            return id;
        }


        /// <summary>
        /// CreateOwnerHistory
        /// </summary>
        public IFC2X3.IfcOwnerHistory IfcOwnerHistory { get; set;}

        /// <summary>
        /// Builds the owner history that relationship entities share. The project's specifier value
        /// becomes both given and family name of the owning person. The singleton must already
        /// exist, because _bAutoTest is read through _Instance.
        /// </summary>
        public void CreateOwnerHistory()
        {
            var projectInfo = Autodesk.AdvanceSteel.Modelling.ProjectDataManager.GetProjectData();
            var author = projectInfo.GetData(Autodesk.AdvanceSteel.Modelling.ProjectData.eID.specifier);
            var devCompany = ConstantsIFC.authorCompany;
            var developerCompanyName = ConstantsIFC.softwareCompany;
            var appName = ConstantsIFC.softwareName;
            var appVersion = ConstantsIFC.softwareVersion;

            var person = new IFC2X3.IfcPerson() { GivenName = author, FamilyName = author};
            var developer = new IFC2X3.IfcOrganization(devCompany);
            var personAndOrganization = new IFC2X3.IfcPersonAndOrganization(person, developer);

            var developerCompany = new IFC2X3.IfcOrganization(developerCompanyName);
            // The identifier joins the developer name and the application name with a dot. The
            // version is omitted in test runs so that the output does not change between releases.
            var application = new IFC2X3.IfcApplication() { ApplicationDeveloper = developerCompany, Version = _Instance._bAutoTest ? null: appVersion, ApplicationFullName = appName, ApplicationIdentifier = developerCompanyName + "."+appName };

            // Creation date is null in test runs so that the output has no timestamp.
            IfcOwnerHistory = new IFC2X3.IfcOwnerHistory() { OwningUser = personAndOrganization, OwningApplication = application, State = IFC2X3.IfcStateEnum.READWRITE, ChangeAction = IFC2X3.IfcChangeActionEnum.ADDED, CreationDate = _Instance._bAutoTest? null:IFC2X3.IfcTimeStamp.GetTimeStamp() };
        }

        #region IfcGeometricRepresentationContext & IfcGeometricRepresentationSubContext
        /// <summary>
        /// Defines the required context in which the model products are defined.
        /// </summary>
        public IFC2X3.IfcGeometricRepresentationContext IfcGeometricRepresentationContext { get; set; }

        /// <summary>
        /// Defines the context required for the CreateGeometricRepresentationContext method.
        /// This method defines the context in which the model products are defined.
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="type"></param>
        public void CreateGeometricRepresentationContext(string identifier, string type)
        {
            // Defaults to a 3D model context with a precision of 1e-9.
            CreateGeometricRepresentationContext(identifier, type, 3, 0.000000001);
        }
        /// <summary>
        /// Defines the context required for the IfcGeometricRepresentationContext
        /// entity. This entity defines the context in which the model products are defined.
        /// </summary>
        /// <param name="identifier">Identifies the geometric, topology representation context.</param>
        /// <param name="type"></param>
        /// <param name="dimension">Indicates the coordinate space dimensionality, count of the number of
        ///  ordinates that are used to define a point. The dimension is two for a
        ///  drawing (2D-Plan) or three for a model (3D-Space).</param>
        public void CreateGeometricRepresentationContext(string identifier, string type, int dimension, double precision)
        {
            // The world coordinate system is the identity placement; it is stored on Instance, not
            // on this object.
            Instance.IfcWCSAsix2Placement = new IFC2X3.IfcAxis2Placement() { Value = Matrix3d.kIdentity.ToIfcAxis2Placement3D() };                                                

            var context = new IFC2X3.IfcGeometricRepresentationContext()
            {
                ContextIdentifier = identifier,
                ContextType = type,
                CoordinateSpaceDimension = dimension,
                Precision = precision,
                WorldCoordinateSystem = Instance.IfcWCSAsix2Placement,
                TrueNorth = null,
            };
            // Replaces any earlier context. The context is only stored here, not added to the
            // instance model.
            IfcGeometricRepresentationContext = context;
        }

        /// <summary>
        /// First recreates the parent context with a null identifier, which replaces any previous
        /// IfcGeometricRepresentationContext. Then it adds a model-view sub-context under that
        /// parent. Only the sub-context is added to the model here.
        /// </summary>
        public void CreateGeometricRepresentationSubContext(string identifier, string type)
        {
            Instance.CreateGeometricRepresentationContext( null, type);

            var context = new IFC2X3.IfcGeometricRepresentationSubContext()
            {
                ContextIdentifier = identifier,
                ContextType = type,
                ParentContext = Instance.IfcGeometricRepresentationContext,
                TargetScale = null,
                TargetView = IFC2X3.IfcGeometricProjectionEnum.MODEL_VIEW,
                UserDefinedTargetView = null,
            };
            EbInstanceModel.EarlyBindingInstanceModel.Add(context);
        }
        #endregion

        #region IFcPresentationLayerAssignment

        /// <summary>
        /// Null layer names are ignored. The first representation for a name starts that name's
        /// list, and later ones are appended in call order.
        /// </summary>
        public static void AddRepresentationToLayerMap(string layerName, IFC2X3.IfcRepresentation repr)
        {
            if (layerName == null)
                return;
            if(!Instance.ifcPresentationLayerMap.ContainsKey(layerName))
                Instance.ifcPresentationLayerMap.Add(layerName, new List<IFC2X3.IfcRepresentation>{repr});
            else
                Instance.ifcPresentationLayerMap[layerName].Add(repr);
        }

        /// <summary>
        /// Emits one IfcPresentationLayerAssignment per layer name, wrapping each representation in
        /// an IfcLayeredItem. Call it after all representations have been registered, because later
        /// additions are not picked up.
        /// </summary>
        public static void AddPresentationLayerAssignment()
        {
            foreach (var map in Instance.ifcPresentationLayerMap)
            {
                IFC2X3.IfcPresentationLayerAssignment layer = new IFC2X3.IfcPresentationLayerAssignment();
                layer.Name = map.Key;
                layer.AssignedItems = new List<IFC2X3.IfcLayeredItem>();
                layer.Description = null;
                layer.Identifier = null;
                foreach (var repr in map.Value)
                {
                    var li = new IFC2X3.IfcLayeredItem { AIfcRepresentation = repr };
                    layer.AssignedItems.Add(li);
                }
                EbInstanceModel.EarlyBindingInstanceModel.Add(layer);
            }
        }
        #endregion

        #region IfcProfileDef
        /// <summary>
        /// An empty or null name always yields a fresh, uncached definition from BeamConverter. A
        /// named profile is built once, renamed to profType.RunName and cached under strProfName,
        /// so later calls return the same object. A null result is not cached, so the next call
        /// with that name tries again.
        /// </summary>
        public static IFC2X3.IfcProfileDef GetProfileDefinitionFromMap(Autodesk.AdvanceSteel.Profiles.ProfileType profType, string strProfName)
        {
            IFC2X3.IfcProfileDef profDef;
            if (string.IsNullOrEmpty(strProfName))
                profDef = BeamConverter.GetProfileDefinition(profType);
            else
            {
                profDef = null;
                
                Instance.m_profilesDefinition.TryGetValue(strProfName, out profDef);
                if (profDef == null)
                {
                    profDef = BeamConverter.GetProfileDefinition(profType);
                    if (profDef != null)
                    {
                        profDef.ProfileName = profType.RunName;
                        Instance.m_profilesDefinition.Add(strProfName, profDef);
                    }
                }
            }
            return profDef;
        }
        #endregion
        #region tools

        /// <summary>
        /// Switches GUID, version and timestamp output to fixed values; IsAutomaticTestRuning does
        /// not set it.
        /// </summary>
        public bool _bAutoTest = false;

        /// <summary>
        /// Lazily creates the singleton on first read, and again after Reset.
        /// </summary>
        public static ContextIFC Instance
        {
            get 
            {
                if (_Instance == null)
                {
                    _Instance = new ContextIFC();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Destroy singleton
        /// </summary>
        public static void Reset()
        { 
            // The next Instance access builds a new context with empty maps and default flags.
            _Instance = null;
        }

        /// <summary>
        /// True only when the AutoTest environment variable equals "yes", ignoring case. A missing
        /// variable gives false.
        /// </summary>
        public bool IsAutomaticTestRuning()
        {
            bool bAutoTest = false;
            string autotest = System.Environment.GetEnvironmentVariable("AutoTest");
            if (autotest != null)
                bAutoTest = autotest.Equals("yes", StringComparison.OrdinalIgnoreCase);
            return bAutoTest;
        }

        public Tol Tol { get { return _tol; } }

        /// <summary>
        /// Creates one containment relationship per call and adds it to the instance model. The
        /// relationship takes its name from the structure element and gets an empty description; it
        /// stores objectList itself, not a copy.
        /// </summary>
        public void LinkObjectToIfcSpatialStructElem(List<IFC2X3.IfcProduct> objectList, IFC2X3.IfcSpatialStructureElement structureElem)
        {
            var relContainedInBuildingStorey = new IFC2X3.IfcRelContainedInSpatialStructure();
            // The relationship has no model object, so it gets a generated GUID, or the fixed one
            // in test runs.
            relContainedInBuildingStorey.GlobalId = Instance.GetIfcGloballyUniqueId(null);
            relContainedInBuildingStorey.OwnerHistory = Instance.IfcOwnerHistory;
            relContainedInBuildingStorey.Name = structureElem.Name;
            relContainedInBuildingStorey.Description = new IFC2X3.IfcText("");
            relContainedInBuildingStorey.RelatedElements = objectList;
            relContainedInBuildingStorey.RelatingStructure = structureElem;

            EbInstanceModel.EarlyBindingInstanceModel.Add(relContainedInBuildingStorey);
        }

        public void SetIfcSite(IFC2X3.IfcSite site)
        {
            m_ifcSite = site;
        }
        #endregion


        #region IfcMaterialLayerSet

        /// <summary>
        /// Emits one IfcRelAssociatesMaterial per material select, relating it to every element
        /// collected by UpdateMaterialDict. Run it after all elements have been added.
        /// </summary>
        public void LinkMaterialSelect()
        {
            foreach(var matElem in _MapMaterialSelectToElement)
            {
                var matConnect = new IFC2X3.IfcRelAssociatesMaterial();
                matConnect.GlobalId = Instance.GetIfcGloballyUniqueId(null);
                matConnect.OwnerHistory = Instance.IfcOwnerHistory;
                matConnect.Name = null;
                matConnect.Description = null;
                matConnect.RelatedObjects = matElem.Value;
                matConnect.RelatingMaterial = matElem.Key;
                EbInstanceModel.EarlyBindingInstanceModel.Add(matConnect);
            }
        }

        /// <summary>
        /// Associates elemIfc with a material select for strMaterialKey. Zero-thickness objects
        /// share a plain IfcMaterial. Objects with a thickness share one layer set per distinct
        /// thickness, and every layer set under a key reuses that key's single IfcMaterial.
        /// matRunName is used only when the key is new.
        /// </summary>
        public void UpdateMaterialDict(Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj, IFC2X3.IfcRoot elemIfc, string strMaterialKey, string matRunName)
        {
            // Thickness comes from the first matching type among Plate, Wall, Slab and
            // FootingIsolated; any other object counts as zero.
            double thickness = 0.0;
            Autodesk.AdvanceSteel.Modelling.Plate plate = obj as Autodesk.AdvanceSteel.Modelling.Plate;
            if (plate != null)
                thickness = plate.Thickness;
            else
            {
                Autodesk.AdvanceSteel.Modelling.Wall wall = obj as Autodesk.AdvanceSteel.Modelling.Wall;
                if (wall != null)
                    thickness = wall.Thickness;
                else
                {
                    Autodesk.AdvanceSteel.Modelling.Slab slab = obj as Autodesk.AdvanceSteel.Modelling.Slab;
                    if (slab != null)
                        thickness = slab.Thickness;
                    else
                    {
                        Autodesk.AdvanceSteel.Modelling.FootingIsolated footing = obj as Autodesk.AdvanceSteel.Modelling.FootingIsolated;
                        if (footing != null)
                            thickness = footing.Thickness;
                    }
                }
            }
            
            IFC2X3.IfcMaterialSelect ifcSelectMatLST;

            // A new key creates its IfcMaterial. If the object has a thickness, it also wraps the
            // material in a one-layer set, and the list starts with that set instead.
            if (!_MaterialSelectDict.ContainsKey(strMaterialKey))
            {
                var mymat = new IFC2X3.IfcMaterial() { Name = matRunName };
                EbInstanceModel.EarlyBindingInstanceModel.Add(mymat);
                ifcSelectMatLST = (IFC2X3.IfcMaterialSelect)mymat;
                //if material has thickness
                if (thickness != 0.0)
                {
                    var ifcLayer = AddMaterialLayer(mymat, thickness);
                    var ifcLayerSet = AddMaterialLayerSet(ifcLayer);
                    ifcSelectMatLST = (IFC2X3.IfcMaterialSelect)ifcLayerSet;
                }
                _MaterialSelectDict.Add(strMaterialKey, new List<IFC2X3.IfcMaterialSelect>{ ifcSelectMatLST });
                _MapMaterialSelectToElement.Add(ifcSelectMatLST, new List<IFC2X3.IfcRoot>{ elemIfc });

            }
            else
            {
                //if material does not have thickness
                if(thickness == 0.0)
                {
                    // With zero thickness, reuse an existing plain material select if there is
                    // one. Otherwise take the IfcMaterial from the first layer set. Example: a key
                    // first seen on a 10 mm plate holds only that layer set, so a later
                    // zero-thickness element adds the layer's material as a second, plain entry.
                    IFC2X3.IfcMaterial material = null;
                    foreach(var mat in _MaterialSelectDict[strMaterialKey])
                    {
                        if(mat.Value is IFC2X3.IfcMaterial)
                        {
                            _MapMaterialSelectToElement[mat].Add(elemIfc);
                            return;
                        }
                        else if(material == null)
                        {
                            material = mat.AIfcMaterialLayerSet.MaterialLayers[0].Material;
                        }
                    }
                    // The key's list always holds at least one entry, and no plain one was found,
                    // so material has been set from a layer set.
                    var newMatSel = (IFC2X3.IfcMaterialSelect)material;
                    _MaterialSelectDict[strMaterialKey].Add(newMatSel);
                    _MapMaterialSelectToElement.Add(newMatSel, new List<IFC2X3.IfcRoot> { elemIfc });
                }
                else
                {
                    // With a thickness, reuse the layer set whose thickness matches within
                    // tolerance. Otherwise add a new set built on the key's first material.
                    // Example: with a 10 mm set present, a 12 mm element adds a second set on the
                    // same IfcMaterial.
                    var matSelect = GetIFcMaterialSelect(strMaterialKey, thickness);
                    if (matSelect == null)
                    {
                        IFC2X3.IfcMaterial material = null;
                        if (_MaterialSelectDict[strMaterialKey][0].Value is IFC2X3.IfcMaterial)
                            material = _MaterialSelectDict[strMaterialKey][0].AIfcMaterial;
                        else
                            material = _MaterialSelectDict[strMaterialKey][0].AIfcMaterialLayerSet.MaterialLayers[0].Material;

                        var ifcLayer = AddMaterialLayer(material, thickness);
                        var ifcLayerSet = AddMaterialLayerSet(ifcLayer);
                        var newMatSel = (IFC2X3.IfcMaterialSelect)ifcLayerSet;
                        _MaterialSelectDict[strMaterialKey].Add(newMatSel);
                        _MapMaterialSelectToElement.Add(newMatSel, new List<IFC2X3.IfcRoot> { elemIfc });
                    }
                    else
                        _MapMaterialSelectToElement[matSelect.Value].Add(elemIfc);
                }
            }
        }

        /// <summary>
        /// The key is obj.Material. For a key not seen yet, the material record with that Key is
        /// looked up, in the internal database first and then in the user database, to get its
        /// RunName. If neither has it, nothing is recorded for the element. For a known key the run
        /// name is not needed, so an empty one is passed.
        /// </summary>
        public void AddToMaterialDict(Autodesk.AdvanceSteel.ConstructionTypes.MainAlias obj, IFC2X3.IfcRoot elemIfc)
        {
            string strMaterialKey = obj.Material;
            if (!_MaterialSelectDict.ContainsKey(strMaterialKey))
            {
                using (var repository = ASRepository.RepositoryFactory.GetRepository<ASDataObjects.AstorBase.Material>(ASRepository.eDatabase.kInternal))
                {
                    string key = "Key";
                    var astorObj = repository.Select(new ASRepository.Criteria.SingleSelByPropValue<ASDataObjects.AstorBase.Material, string>(key, strMaterialKey));
                    if (astorObj != null)
                    {
                        UpdateMaterialDict(obj, elemIfc, strMaterialKey, astorObj.RunName);
                        return;
                    }
                }

                using (var repository = ASRepository.RepositoryFactory.GetRepository<ASDataObjects.AstorBase.Material>(ASRepository.eDatabase.kUser))
                {
                    string key = "Key";
                    var astorObj = repository.Select(new ASRepository.Criteria.SingleSelByPropValue<ASDataObjects.AstorBase.Material, string>(key, strMaterialKey));
                    if (astorObj != null)
                    {
                        UpdateMaterialDict(obj, elemIfc, strMaterialKey, astorObj.RunName);
                        return;
                    }
                }
            }
            else
            {
                UpdateMaterialDict(obj, elemIfc, strMaterialKey, "");
                return;
            }
        }
        /// <summary>
        /// Creates a layer of the given material and thickness, with ventilation unset, and adds it
        /// to the instance model.
        /// </summary>
        public IFC2X3.IfcMaterialLayer AddMaterialLayer(IFC2X3.IfcMaterial materialIFC, double thickness)
        {
            IFC2X3.IfcMaterialLayer materialLayer = new IFC2X3.IfcMaterialLayer();
            materialLayer.Material = materialIFC;
            materialLayer.LayerThickness = thickness;
            materialLayer.IsVentilated = null;
            EbInstanceModel.EarlyBindingInstanceModel.Add(materialLayer);
            return materialLayer;
        }

        /// <summary>
        /// Wraps one layer in a set named after the layer's material and adds the set to the
        /// instance model.
        /// </summary>
        public IFC2X3.IfcMaterialLayerSet AddMaterialLayerSet(IFC2X3.IfcMaterialLayer layer)
        {
            IFC2X3.IfcMaterialLayerSet layerSet = new IFC2X3.IfcMaterialLayerSet();
            layerSet.MaterialLayers = new List<IFC2X3.IfcMaterialLayer>() { layer };
            layerSet.LayerSetName = layer.Material.Name;
            EbInstanceModel.EarlyBindingInstanceModel.Add(layerSet);
            return layerSet;
        }

        /// <summary>
        /// Searches only layer-set selects under the key and compares the thickness of each set's
        /// first layer within _tol.EqualPoint. It returns the first match. It returns null for an
        /// unknown key or when no set matches.
        /// </summary>
        public IFC2X3.IfcMaterialSelect? GetIFcMaterialSelect(string matName, double thickness )
        {
            if (_MaterialSelectDict.ContainsKey(matName))
            {
                var matLstSel = _MaterialSelectDict[matName];
                foreach (var matselect in matLstSel)
                {
                    if (!(matselect.Value is IFC2X3.IfcMaterial) && System.Math.Abs(thickness - matselect.AIfcMaterialLayerSet.MaterialLayers[0].LayerThickness) < _tol.EqualPoint)
                        return matselect;
                }
            }
            return null;
        }
        #endregion
    }
}
