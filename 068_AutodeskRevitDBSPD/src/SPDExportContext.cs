/*
 * Walks the element, instance, link, material, mesh, light and RPC callbacks of each exported 3D
 * view and turns them into blocks of an SPD file. Parallel stacks track the current nesting:
 * geometry nodes, element-id keys, link prefixes, documents, per-link instance dictionaries,
 * geometry caches and skip indicators. Each Begin callback pushes what its matching End pops.
 * Repeated geometry is written once and reused through LinkedElement entries that carry
 * transforms. Lights are collected per top-level symbol and emitted when that instance ends.
 * saveToSPD runs after the traversal: it does a second pass for deferred geometry, writes views,
 * elements, decals and textures, then closes the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using Autodesk.Revit.DB.Visual;
using System.IO;

namespace Autodesk.Revit.DB.SPD
{
    // Summary:
    //     Main interface and entry points of the SPD exporting.
    public class SPDExportContext : IExportContext
    {
        #region Member Variables

        // document
        Document m_doc;
        // spd file
        private SPDFile m_spdWriter;
        // scene
        private SPDScene m_scene;
        // node caching
        private Stack<SPDGeometryNode> m_nodesCache;
        // performance stat
        private TranslatorProfiler m_profiler;

        // view name
        String m_currentViewName;
        // section box
        bool m_bSectionBox;

        // flag of export status
        bool m_needExportLight;
        
        /// <summary>
        /// Running counter appended to light element names; it is never reset, so names stay unique
        /// across every view exported through this context.
        /// </summary>
        int m_lightCount;
        /// <summary>
        /// True while inside a top-level instance whose symbol already has entries in
        /// m_cachedLightData; OnLight then returns early and no sub-transforms are pushed for light
        /// placement.
        /// </summary>
        bool m_isLightCached;
        /// <summary>
        /// Lights collected by OnLight, keyed by the geometry id of the top-level instance that
        /// contains them. Each LightData holds the translated light and its transform relative to
        /// that instance.
        /// </summary>
        Dictionary<string, List<LightData>> m_cachedLightData;

        // for the speed optimization for instances and symbols
        // names of exported elements in host model
        private Dictionary<string, string> m_topInstances;
        // names of exported elements in host model and linked model
        private Stack<Dictionary<string, string>> m_allInstances;

        // for speed optimization for linked model
        // prefix for element name of linked model
        private Stack<string> m_prefix4LinkedModel;

        // for preventing to export some element
        private Stack<ExportIndicator> m_skipIndicator;

        // rpc nodes in current view
        private List<string> m_rpcNodes;
        
        // the depth of the multiple instances
        private int m_instanceDepth;
        // the pending postfix number
        private int m_nameSuffixPending;

        // the unique model list for speed optimization
        private Stack<GeometryCachedData> m_cachedGeometry;

        // for speed optimization with some elements
        private HashSet<ElementId> m_exportedElements;
        /// <summary>
        /// Instances whose geometry matched a cached id but differed from every cached variant
        /// while holding a mesh; ExportMissedData hands them to a second export pass instead of
        /// writing them inline.
        /// </summary>
        private List<MissedInstanceData> m_missedData;

        // for speed optimization, the elements whose geometry is modified are not stored in cache
        private Dictionary<string, bool> m_originalGeometryChanged;

        // for speed optimization, the stack to record elementID with prefix for doing SuppressCache()
        private Stack<string> m_elementIdStack;

        // for the issue of loop reference, current geometry node has lost
        private Stack<Document> m_documentStack;

        // Some datas for collecting information when system crash.
        string m_currentMaterialIndex;
        /// <summary>
        /// The material, view and element fields below are also used to name exported lights and
        /// linkage blocks, not only for error messages.
        /// </summary>
        ElementId m_currentMaterialID;
        ElementId m_currentViewId;
        ElementId m_currentElementId;
        /// <summary>
        /// Detail-level and phase prefix of the current view. It is part of the geometry cache key,
        /// so the same symbol seen at another detail level or phase is not treated as cached.
        /// </summary>
        string m_viewSpecialPre;

        // store the stack of transform for lights
        Stack<Transform> m_subTrfForLight;
        /// <summary>
        /// Geometry id of the current depth-1 instance, used as the key under which OnLight stores
        /// lights. It is reset to an empty string when that instance ends.
        /// </summary>
        string m_topElemGeometryId;
        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// The constructor of SPDExportContext.
        /// </summary>
        /// <param name="document">The document of current project.</param>
        /// <param name="spdFileName">The file name of the SPD file to export.</param>
        public SPDExportContext(Document document, String spdFileName)
        {
            // Diagnostic fields start as empty or invalid ids so that error messages built before
            // the first view or element still have a value to print.
            m_currentMaterialIndex = string.Empty;
            m_currentMaterialID = ElementId.InvalidElementId;
            m_currentViewId = ElementId.InvalidElementId;
            m_currentElementId = ElementId.InvalidElementId;
            m_viewSpecialPre = string.Empty;

            m_doc = document;
            m_nodesCache = new Stack<SPDGeometryNode>();
            m_profiler = new TranslatorProfiler();
            m_nameSuffixPending = 0;

            m_lightCount = 0;
            m_subTrfForLight = new Stack<Transform>();

            m_scene = new SPDScene();

            // initial the container of cached model
            m_cachedGeometry = new Stack<GeometryCachedData>();
            // The root cache entry for the host model is seeded here. OnLinkBegin pushes a
            // per-link cache derived from the entry on top, so Peek always has a target.
            m_cachedGeometry.Push(new GeometryCachedData());
            m_cachedLightData = new Dictionary<string, List<LightData>>();

            // initial the container of rpc nodes
            m_rpcNodes = new List<string>();

            // initial the stack of skip indicator
            m_skipIndicator = new Stack<ExportIndicator>();
            // Base indicator with default flags, so the Peek in OnPolymesh, OnMaterial and OnRPC
            // works for geometry that sits directly under an element, outside any instance.
            m_skipIndicator.Push(new ExportIndicator());

            // initial the prefix
            m_prefix4LinkedModel = new Stack<String>();

            m_missedData = new List<MissedInstanceData>();

            m_originalGeometryChanged = new Dictionary<string, bool>();
            m_elementIdStack = new Stack<string>();

            m_documentStack = new Stack<Document>();
            // The host document sits at the bottom of the stack. OnLinkBegin pushes linked
            // documents, so a Count above 1 means the traversal is inside a link.
            m_documentStack.Push(m_doc);

            m_topElemGeometryId = "";

            // filling the system texture information in map.
            SystemTextureManager.getSystemTexturePath();
            try
            {
                string outputMessage = string.Empty;
                // initial the spd export SDK
                m_spdWriter = SPDFile.Create(spdFileName, ExporterUtility.GetCurrentAssemblyDirectory(), ref outputMessage);

                // Review result of SPD initialization.
                Trace.WriteLine(outputMessage);
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while initializing SPD export context and creating SPD file: {spdFileName ?? "Unknown"}", ex);
            }
        }
        #endregion Constructor

        #region Private Functions

        /// <summary>
        /// Registers the appearance used by the meshes that follow and stores the name they must
        /// reference in m_currentMaterialIndex. Decal overrides become decal elements in the scene;
        /// other assets are translated once into an SPD block keyed by material id. OnPolymesh
        /// reads m_currentMaterialIndex, so this must run before the meshes of that material.
        /// </summary>
        private void exportMaterial(string materialId, Asset theAsset, bool hasOverridden)
        {
            var node = m_nodesCache.Peek();
            // Process the decal asset.
            if (hasOverridden && ExporterUtility.GetAssetCategory(theAsset) == "DecalAppearance")
            {
                var property = ExporterUtility.FindAssetByName(theAsset, "decalelementId");
                var decalId = (property as AssetPropertyInt64).Value;
                // Example: material "45" with decal element 900 gives "45_900_DecalApp", and
                // inside link "L123_" it becomes "L123_45_900_DecalApp".
                var name = materialId + "_" + decalId + "_DecalApp";

                // speed optimization here
                if (m_prefix4LinkedModel.Count > 0)
                {
                    name = m_prefix4LinkedModel.Peek() + name;
                }
                // The same decal name can occur on many faces, but the decal element is created
                // and translated only the first time.
                if (!m_scene.HasDecalElement(name))
                {
                    SPDDecalElement decalelem = m_scene.creatDecalElement(name);
                    ExporterUtility.translateDecal(materialId, theAsset, decalelem, m_scene);
                }
                this.m_currentMaterialIndex = name;
                return;
            }
            var assetId = materialId;
            var assetName = theAsset.Name;
            // check if the material has been exported...
            if (!m_spdWriter.BlockExists(assetId))
            {
                var spdElement = new SPDElement(assetId);
                ExporterUtility.translateAsset(theAsset, spdElement, m_scene);
                if (spdElement.Type != "Preset")//add this condition for OSS
                {
                    saveElementToSPD(spdElement);
                }
                if (spdElement.Type == "Preset")
                {
                    this.m_currentMaterialIndex = "ProteinLibrary://" + assetName;
                }
                else m_currentMaterialIndex = assetId;
            }
            else
            {
                m_currentMaterialIndex = assetId;
            }
        }

        /// <summary>
        /// Maps the view detail level to a three-letter tag that becomes the first part of
        /// m_viewSpecialPre. Any level outside the four handled values throws rather than producing
        /// a key that could collide.
        /// </summary>
        private static string GetViewDetailLevelPrefixString(View3D theView)
        {
            string result = string.Empty;
            switch (theView.DetailLevel)
            {
                case ViewDetailLevel.Fine:
                    result = "Fi_";
                    break;

                case ViewDetailLevel.Medium:
                    result = "Me_";
                    break;

                case ViewDetailLevel.Coarse:
                    result = "Co_";
                    break;

                case ViewDetailLevel.Undefined:
                    result = "Un_";
                    break;

                default:
                    throw new InvalidOperationException("Unsupported view detail level is found.");
            }
            return result;
        }

        private static string GetViewPhasePrefixString(View3D theView)
        {
            // The phase filter id and the phase id are both included, because either can change
            // which geometry a view shows.
            ElementId phaseFilterIdComponent = theView.get_Parameter(BuiltInParameter.VIEW_PHASE_FILTER).AsElementId();
            ElementId phaseIdComponent = theView.get_Parameter(BuiltInParameter.VIEW_PHASE).AsElementId();
            // Example: phase filter 5 and phase 7 give "5_7_".
            return phaseFilterIdComponent.ToString() + "_" + phaseIdComponent.ToString() + "_";
        }

        /// <summary>
        /// Decides whether the current element must bypass the instance caches. Any suppressed node
        /// gets a unique name and a fully accumulated transform and is linked at the view root. The
        /// check reads the top of m_elementIdStack, so it is valid only between OnElementBegin and
        /// OnElementEnd.
        /// </summary>
        private bool SuppressCache()
        {
            // 1. It is possible that section box is enabled after preprocessing.
            // 2. If the top-level model is different from the normal geometry, don't read/write the cache.
            if (m_bSectionBox)
            {
                return true;
            }
            if (m_originalGeometryChanged == null)
            {
                return true;
            }
            // The stored value is FamilyInstance.HasModifiedGeometry() for the element key
            // recorded in OnElementBegin, and false for elements that are not family instances.
            return m_originalGeometryChanged[m_elementIdStack.Peek()];
        }

        /// <summary>
        /// Returns the node that should receive a sub-link for the node on top of m_nodesCache.
        /// Stack.ToList enumerates from the top, so index 1 is the node directly beneath the
        /// current one and index 2 the node two levels down.
        /// </summary>
        private SPDGeometryNode GetPreviousGeometryNode(int instanceDepth, int linkedDepth, NodeType theNodeType)
        {
            if (theNodeType == NodeType.RPC)
            {
                // An RPC node is pushed on top of its owner only for the duration of OnRPC, so the
                // owner is always one level down.
                return m_nodesCache.ToList()[1];
            }
            if (instanceDepth > 1)
            {
                //if instanceDepth != linkedDepth, the previous one is instance; otherwise, it is linked model.
                if (instanceDepth - linkedDepth == 1 || theNodeType == NodeType.LinkedModel)
                {
                    return m_nodesCache.ToList()[2];
                }
            }
            return m_nodesCache.ToList()[1];
        }

        /// <summary>
        /// Adds a view-root link that reuses a block written by an earlier instance of the same
        /// symbol, placed with this instance's own transform.
        /// </summary>
        private void AddCachedTopInstance(string linkageName, string spdBlockIndex, Transform instTransform)
        {
            LinkedElement theLink = new LinkedElement();
            theLink.GeometryName = spdBlockIndex;
            // The "_Cached" suffix keeps this link name apart from the name that
            // CollapseTransformStack_GRP gives the first instance, which is built from the same
            // view, element and geometry ids.
            theLink.LinkageName = linkageName + "_Cached";
            SPDParameterValue.Mat4x4f theTrf = new SPDParameterValue.Mat4x4f(instTransform);
            theLink.Transform = theTrf.ToString();
            m_scene.getCurrentView().LinkedElements.Add(theLink);
        }

        private void AddLightElementIntoSPD(LightData lightInfo, Transform topTrf)
        {
            // Example: view "3D", element 321 and counter 4 give "3D_321_light4"; the counter is
            // then 5.
            string lightElemName = this.m_currentViewName + "_" + this.m_currentElementId.ToString() + "_light" + m_lightCount++.ToString();
            bool unused = false;
            // The light element is created in or fetched from the scene under this name and then
            // filled from the cached light properties.
            SPDElement spdLight = this.m_scene.getLight(lightElemName, ref unused);

            spdLight.CopyFrom(lightInfo.Property);
            // view specific light
            bool lightStatus = true;
            double lightPower = 1.0;
            // The per-view on state and dimming are looked up only for host-model elements; lights
            // inside linked models keep the defaults, on at power 1.0.
            if (m_prefix4LinkedModel.Count == 0)
            {
                ExporterUtility.GetViewSpecificLightStatus(this.m_doc, this.m_currentViewId, this.m_currentElementId, ref lightStatus, ref lightPower);
            }

            // remove the original on state
            if (spdLight.getParameter("on") != null)
            {
                spdLight.removeParameter("on");
            }
            // set the new on state
            spdLight.addParameter("on", new SPDParameterValue(lightStatus));

            // remove the original power
            if (spdLight.getParameter("dimmer") != null)
            {
                spdLight.removeParameter("dimmer");
            }
            // set the new power
            spdLight.addParameter("dimmer", new SPDParameterValue(lightPower));

            // add trnasform to light node
            Transform tempTrf = topTrf.Multiply(lightInfo.LightSourceTrf);
            SPDParameterValue.Mat4x4f spdMat = new SPDParameterValue.Mat4x4f(tempTrf);
            spdLight.addParameter("transform", new SPDParameterValue(spdMat));

            LinkedElement theLink = new LinkedElement();
            // The view-root link shares the light's name, and the "_link" suffix keeps the link
            // block name distinct.
            theLink.GeometryName = theLink.LinkageName = lightElemName;
            theLink.LinkageName += "_link";
            m_scene.getCurrentView().LinkedElements.Add(theLink);
        }

        /// <summary>
        /// Finishes the node on top of m_nodesCache when its element, instance or link ends. It
        /// picks a block name, either reusing a cached equal geometry or making a new variant, and
        /// attaches a link to the parent node or to the view root. It writes the geometry only when
        /// it is new. Nodes with neither a mesh nor sub-nodes produce nothing.
        /// </summary>
        private void CollapseTransformStack_GRP(string currentNodestring, NodeType theNodeType)
        {
            m_profiler.TransformCollapseTimer.Start();

            // Retreive the top node from the cache
            var currentNode = m_nodesCache.Peek();
            if (!currentNode.HasMesh && !currentNode.HasSubNodes)
            {
                // This early return leaves TransformCollapseTimer running until the next Start.
                return;
            }

            // Predefine if the geometry is already in the cache
            bool isNewGeometry = false;

            // Create a new link element pointing to the current node
            var newLink = new LinkedElement();
            // The link carries the node's transform. Under cache suppression this is the
            // accumulated transform; otherwise it is the transform relative to the parent node.
            var newTrf = new SPDParameterValue.Mat4x4f(currentNode.MeshTransform);
            newLink.Transform = newTrf.ToString();

            // For the speed optimization, if the model has changed, don't use the cache.
            if (SuppressCache())
            {
                // Suppressed nodes always get a fresh link suffix, so repeated uses never produce
                // the same link block name.
                isNewGeometry = true;
                newLink.LinkageName = newLink.GeometryName = currentNode.NodeID;
                newLink.LinkageName += "_link" + m_nameSuffixPending++;
            }
            else
            {
                // Check if this node already exists in the global storage
                GeometryCachedData data = m_cachedGeometry.Peek();
                // The lookup is keyed by element or geometry id and the view's detail and phase
                // prefix. The similar list holds every variant stored under that id for any
                // prefix.
                var similarNode = data.GetGeometry(currentNodestring, m_viewSpecialPre);
                var similarGeometryList = data.GetSimilarGeometryList(currentNodestring);
                if (similarNode != null)
                {
                    if (ExporterUtility.IsSameGeometry(similarNode, currentNode))
                    {
                        // Identical to the cached node, so this node takes the cached name and its
                        // mesh is discarded below instead of being written again.
                        currentNode.NodeID = similarNode.NodeID;
                        isNewGeometry = false;
                    }
                    else
                    {
                        isNewGeometry = false;
                        var previousNode = ExporterUtility.GetSameGeometry(similarGeometryList, currentNode);
                        if (previousNode == null)
                        {
                            // Example: with two variants already cached, "77_GRP" becomes
                            // "77_GRP_2", and this variant is stored under the prefix plus the
                            // view id.
                            currentNode.NodeID += '_' + similarGeometryList.Count.ToString();
                            string category = m_viewSpecialPre + m_currentViewId.ToString();
                            data.AddGeometry(currentNodestring, currentNode, category);
                            // A node that holds only sub-links can be written right away. A node
                            // with a mesh is deferred to the missed-data pass and is not written
                            // here.
                            if (!currentNode.HasMesh)
                            {
                                isNewGeometry = true;
                            }
                            else
                            {
                                MissedInstanceData missedData = new MissedInstanceData();
                                missedData.ViewId = m_currentViewId;
                                missedData.ElemId = m_currentElementId;
                                missedData.InstanceGeometryId = currentNodestring;
                                missedData.SPDNodeName = currentNode.NodeID;
                                if (currentNode.HasSubNodes)
                                {
                                    missedData.SubNodes = currentNode.SubNodeLinkElements;
                                }
                                else
                                {
                                    missedData.SubNodes = new List<LinkedElement>();
                                }
                                m_missedData.Add(missedData);
                            }
                        }
                        else
                        {
                            currentNode.NodeID = previousNode.NodeID;
                        }
                    }

                }
                else
                {
                    // If the id has never been seen, this is new geometry; otherwise the loop
                    // below compares it against the known variants.
                    isNewGeometry = (similarGeometryList == null);
                    // Not exist in global cache, but there are similar nodes for different category
                    if (similarGeometryList != null)
                    {
                        var sameNode = ExporterUtility.GetSameGeometry(similarGeometryList, currentNode);
                        if (sameNode == null)
                        {
                            // add new node
                            currentNode.NodeID += '_' + similarGeometryList.Count.ToString();
                            data.AddGeometry(currentNodestring, currentNode, m_viewSpecialPre);
                            isNewGeometry = true;
                        }
                        else
                        {
                            // add the node to the cache as well
                            currentNode.NodeID = sameNode.NodeID;
                            // The matching variant is also stored under this view's prefix, so
                            // later lookups with the same prefix find it directly.
                            data.AddGeometry(currentNodestring, sameNode, m_viewSpecialPre);
                            isNewGeometry = false;
                        }
                    }
                    else
                    {
                        // neither exists in the global cache, add new and return the NodeID
                        data.AddGeometry(currentNodestring, currentNode, m_viewSpecialPre);
                    }
                }
                newLink.LinkageName = newLink.GeometryName = currentNode.NodeID;
                newLink.LinkageName += "_link";
                // When the id already had variants, a pending suffix makes the link name unique
                // between instances.
                if (similarGeometryList != null)
                {
                    newLink.LinkageName += "_" + (m_nameSuffixPending++);
                }

                // for optimization of other instances
                if (m_instanceDepth == 1 && theNodeType != NodeType.Linkedlink && !currentNodestring.Contains("-1 "))
                {
                    this.m_topInstances.Add(currentNodestring, newLink.GeometryName);
                    // Marks the top element as exported, so OnElementBegin skips it if the same
                    // element is visited again later in this view.
                    this.m_exportedElements.Add(this.m_currentElementId);
                }
                if (m_instanceDepth > 1 && theNodeType != NodeType.Linkedlink && !currentNodestring.Contains("-1 "))
                {
                    // The dictionary on top belongs to the current link level, or to the host
                    // model when no link is open, so nested reuse stays within one document.
                    this.m_allInstances.Peek().Add(currentNodestring, newLink.GeometryName);
                }
            }

            // If the object needs to be written to the SPD file (ie. it's the first instance and not a symbol instance)
            if (SuppressCache())
            {
                // Suppressed nodes go straight to the view root because their transform is already
                // absolute.
                m_scene.getCurrentView().LinkedElements.Add(newLink);
            }
            else
            {
                int currentLinkedDepth = m_prefix4LinkedModel.Count;
                if (m_instanceDepth > 1)
                {
                    // search for previous node
                    var previousNode = GetPreviousGeometryNode(m_instanceDepth, currentLinkedDepth, theNodeType);
                    previousNode.SubNodeLinkElements.Add(newLink);
                }
                else if (m_instanceDepth == 1 && theNodeType == NodeType.Linkedlink)
                {
                    // search for previous node
                    var previousNode = GetPreviousGeometryNode(m_instanceDepth, currentLinkedDepth, theNodeType);
                    previousNode.SubNodeLinkElements.Add(newLink);
                }
                else
                {
                    // Top-level links get a deterministic name from view, element and node id, so
                    // the same element in two views still yields distinct link blocks.
                    newLink.LinkageName = m_currentViewId.ToString() + "_" + m_currentElementId.ToString() + "_" + currentNodestring + "_GRP_link";
                    if (m_prefix4LinkedModel.Count > 0)
                    {
                        newLink.LinkageName = m_prefix4LinkedModel.Peek() + newLink.LinkageName;
                    }
                    m_scene.getCurrentView().LinkedElements.Add(newLink);
                }
            }

            // write the geometry to the file
            if (isNewGeometry)
            {
                // New geometry is written now. Reused geometry only drops its mesh data, because
                // the link above already points at the existing block.
                this.m_scene.addGeometry(currentNode, m_spdWriter);
            }
            else
            {
                currentNode.clearMesh();
            }

            m_profiler.TransformCollapseTimer.Stop();
        }

        /// <summary>
        /// Writes the RPC node pushed by OnRPC once per node id, tracked in m_rpcNodes, and links
        /// every occurrence to the owning node with a fresh suffix.
        /// </summary>
        private void collapseTransformStack_RPC()
        {
            m_profiler.TransformCollapseTimer.Start();

            SPDGeometryNode currentNode = m_nodesCache.Peek();
            if (!currentNode.HasRPC)
            {
                return;
            }
            bool isNewGeometry = true;
            if (m_rpcNodes.Contains(currentNode.NodeID))
            {
                isNewGeometry = false;
            }

            LinkedElement newLink = new LinkedElement();
            newLink.GeometryName = newLink.LinkageName = currentNode.NodeID;
            newLink.LinkageName += "_link" + m_nameSuffixPending++;
            SPDParameterValue.Mat4x4f newTrf = new SPDParameterValue.Mat4x4f(currentNode.MeshTransform);
            newLink.Transform = newTrf.ToString();

            // add in the scene
            if (SuppressCache())
            {
                m_scene.getCurrentView().LinkedElements.Add(newLink);
            }
            else
            {
                // Without suppression the link becomes a sub-link of the element or instance that
                // owns the RPC.
                SPDGeometryNode previousNode = this.GetPreviousGeometryNode(m_instanceDepth, m_prefix4LinkedModel.Count, NodeType.RPC);
                previousNode.SubNodeLinkElements.Add(newLink);
            }

            // Write the geometry into the file
            if (isNewGeometry)
            {
                m_rpcNodes.Add(currentNode.NodeID);
                this.m_scene.addGeometry(currentNode, m_spdWriter);
            }

            m_profiler.TransformCollapseTimer.Stop();
        }

        /// <summary>
        /// Second export pass for the geometry deferred in m_missedData. Each view that had a
        /// deferral is listed once and exported again through ExportMissedContext, which receives
        /// the same scene and writer. Geometric objects are excluded from that pass.
        /// </summary>
        private void ExportMissedData()
        {
            IList<ElementId> exportedIds = new List<ElementId>();
            foreach (MissedInstanceData data in this.m_missedData)
            {
                if (!exportedIds.Contains(data.ViewId))
                {
                    exportedIds.Add(data.ViewId);
                }
            }
            ExportMissedContext missedContext = new ExportMissedContext(m_missedData, m_scene, m_spdWriter);
            CustomExporter missedExporter = new CustomExporter(this.m_doc, missedContext);
            missedExporter.IncludeGeometricObjects = false;

            // export the missed data
            missedExporter.Export(exportedIds);
        }

        private SPDBlock saveElementToSPD(SPDElement element)
        {
            SPDBlock spdBlock = m_spdWriter.AddBlock(element.Type, element.UniqueName);
            foreach (var parameter in element.Parameters)
            {
                var key = parameter.Key;
                var value = parameter.Value;
                var valueStr = value.ToString();
                var unit = value.ParamUnitString;
                var tag = value.ParamTag;

                if (valueStr.StartsWith("file://"))
                {
                    spdBlock.AddBinaryLink(key, m_scene.ExternalFileManager[valueStr], string.Empty);
                    continue;
                }
                else if (valueStr.StartsWith("ProteinLibrary://"))
                {
                    // check for autodesk shared
                    int index = valueStr.IndexOf("autodesk shared/");
                    bool binaryLink = (index == -1);
                    if (!binaryLink)
                    {
                        try
                        {
                            // The 16 characters of "autodesk shared/" are skipped, so
                            // ".../autodesk shared/x/y.png" links "x/y.png" inside the library.
                            spdBlock.AddBinaryLink(key, valueStr.Substring(index + 16), "ProteinLibrary");
                        }
                        catch (InvalidOperationException ex)
                        {
                            Trace.WriteLine(ex.Message);
                            // If the library link is refused, the value falls back to embedded
                            // data below.
                            binaryLink = true;
                        }
                    }
                    if (binaryLink)
                    {
                        // Binary link cannot use '/'
                        string filepath = valueStr.Substring(17);
                        spdBlock.AddBinaryLinkWithData(key, filepath, filepath);
                    }
                }
                else if (key.StartsWith("ELEM_"))
                {
                    if (tag.Length > 0)
                    {
                        // Substring(5) drops "ELEM_". For example, the camera's "ELEM_environment"
                        // parameter set in OnViewBegin becomes a link named "environment".
                        spdBlock.AddLinkWithTag(key.Substring(5), valueStr, tag);
                    }
                    else
                    {
                        spdBlock.AddLink(key.Substring(5), valueStr);
                    }
                }
                else if (key.StartsWith("BIN_"))
                {
                    // Substring(4) drops "BIN_".
                    spdBlock.AddBinaryLink(key.Substring(4), valueStr, "ProteinLibrary");
                }
                else
                {
                    spdBlock.AddParameter(key, value.ValueTypeString, valueStr, unit);
                }
            }
            return spdBlock;
        }

        #endregion Private Functions

        #region Public Functions
        /// <summary>
        /// Writes everything gathered during traversal and closes the file. It must be called once,
        /// after the export has finished. On a serialization error it logs the error and returns
        /// false, but it still clears the scene, closes the file and resets the profiler.
        /// </summary>
        internal bool saveToSPD()
        {
            bool returnValue = true;

            // export the missed data
            ExportMissedData();

            //Write the scene to SPD
            try
            {
                //add external files(texture)
                var external_file_list = new List<string>(m_scene.ExternalFileManager.Keys);
                // The keys are copied to a list because the loop writes back into the dictionary.
                foreach (var fileName_in_key in external_file_list)
                {
                    // remove the prefix string "file://"
                    string fileString = fileName_in_key.Substring(7);

                    try
                    {
                        // Add the file to the memory blocks of SPD
                        var fileNameInValue = m_spdWriter.AddBinaryData(fileString, fileString);

                        // Update the file name in SPD
                        m_scene.ExternalFileManager[fileName_in_key] = fileNameInValue;
                    }
                    catch (Exception)
                    {
                        // The exception is raised when the file can't be found, so we can delay the information to the MissedTexture
                        m_scene.MissedTextures.Add(fileString);
                    }
                }

                //write new content	  
                foreach (var view in m_scene.Views)
                {
                    // Each view becomes a Root block with links to its object group, camera and
                    // post-process block.
                    var spdElement = m_spdWriter.AddBlock("Root", view.ViewName);
                    spdElement.AddExtraAttribute("unit", "foot");

                    var rootName = view.Camera.UniqueName + "_ObjectGroup";
                    var groupEle = m_spdWriter.AddBlock("Group", rootName);

                    spdElement.AddLink("Element", rootName);

                    // The index to set if name collision occurs
                    int nameSuffix = 0;

                    foreach (var element in view.LinkedElements)
                    {
                        try
                        {
                            // The block goes first: on a name collision no link to the other block is left behind.
                            var tempGroup = m_spdWriter.AddBlock("Group", element.LinkageName);

                            groupEle.AddLink("Element", element.LinkageName);

                            tempGroup.AddParameter("transform", "double16", element.Transform, null);

                            tempGroup.AddLink("Element", element.GeometryName);
                        }
                        catch (Exception)
                        {
                            // Example: a second "12_GRP_link" becomes "12_GRP_link0" and the next
                            // one "12_GRP_link1". nameSuffix restarts at 0 for each view.
                            element.LinkageName += (nameSuffix++).ToString();

                            groupEle.AddLink("Element", element.LinkageName);

                            var tempGroup = m_spdWriter.AddBlock("Group", element.LinkageName);

                            tempGroup.AddParameter("transform", "double16", element.Transform, null);

                            tempGroup.AddLink("Element", element.GeometryName);
                        }
                    }

                    spdElement.AddLink("Element", view.Camera.UniqueName);
                    spdElement.AddLink("Element", view.ViewName + "_postprocess");

                    var postProcessElem = m_spdWriter.AddBlock("PostProcess", view.ViewName + "_postprocess");
                    postProcessElem.AddLink("tonemap", view.Tonemap.UniqueName);
                    saveElementToSPD(view.Tonemap);

                    // Save background element if it is not nil
                    saveElementToSPD(view.Background);

                    //don't add spheremap into container(dirty design in spdwriter)
                    if (view.Background.Type != "SphereMap")
                        postProcessElem.AddLink("background", view.Background.UniqueName);


                    //add camera information
                    saveElementToSPD(view.Camera);

                    // An environment has a name only if OnViewBegin translated one, which happens
                    // when the lighting is not artificial-only.
                    if (!string.IsNullOrEmpty(view.Environment.UniqueName))
                        saveElementToSPD(view.Environment);
                }

                foreach (var spdElementStorage in m_scene.ElementManager)
                {
                    var spdElements = spdElementStorage.Value.Value;
                    // Each storage entry pairs a key with a collection, and the key selects the
                    // element within it that is written.
                    var spdElement = spdElements[spdElementStorage.Value.Key];
                    // Preset elements are referenced by library name and are never written as
                    // blocks.
                    if (spdElement.Type != "Preset")
                    {
                        saveElementToSPD(spdElement);
                    }
                }
                foreach (var decalElementStorage in m_scene.Decals.Values)
                {
                    var decalElement = m_spdWriter.AddBlock("DecalAppearance", decalElementStorage.Name);
                    if (decalElementStorage.Material.StartsWith("ProteinLibrary://"))
                    {
                        // Library materials drop the 17-character prefix and are linked as
                        // ProteinLibrary references.
                        decalElement.AddLink("Material", decalElementStorage.Material.Substring(17), "ProteinLibrary");
                    }
                    else
                    {
                        decalElement.AddLink("Material", decalElementStorage.Material);
                    }
                    foreach (String decalName in decalElementStorage.Decals)
                    {
                        decalElement.AddLink("Decal", decalName);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exporter_ERROR: unknown exception thrown during SPD serialization.");
                Trace.WriteLine(ex.ToString());
                returnValue = false;
            }

            m_scene.Clear();
            m_spdWriter.CloseFile();
            m_profiler.Print();
            m_profiler.Reset();

            return returnValue;
        }

        /// <summary>
        /// Get the aggregate message of these texture files which missed when exporter creating the SPD file.
        /// </summary>
        /// <returns>The aggregate message of these missed texture.</returns>
        public String GetMissedTexturesMessage()
        {
            // Returns an empty string when nothing is missing, so callers can test for emptiness.
            if (m_scene.MissedTextures.Count == 0)
            {
                return string.Empty;
            }
            String returnString = string.Empty;
            int messageLines = 0;
            foreach (var item in m_scene.MissedTextures)
            {
                messageLines++;
                // At most nine names are listed. The tenth entry appends "......" and stops, so 12
                // missing textures give nine lines and then the dots.
                if (messageLines < 10)
                {
                    returnString += item + System.Environment.NewLine;
                }
                else
                {
                    returnString += "......";
                    break;
                }
            }
            returnString += System.Environment.NewLine;
            return returnString;
        }
        #endregion Public Functions

        #region Interface Implementation

        /// <summary>
        /// Initialize the export process.
        /// </summary>
        /// <returns>
        /// Return true to continue exporting.
        /// </returns>
        public bool Start()
        {
            return true;
        }

        /// <summary>
        /// Notification the export process is finished.
        /// Any clean can be done here.
        /// </summary>
        public void Finish()
        {
        }

        /// <summary>
        /// Check if the export is canceled.
        /// </summary>
        /// <returns>
        /// Return true if the export is canceled, return false if the export
        /// is not canceled.
        /// </returns>
        public Boolean IsCanceled()
        {
            return false;
        }

        /// <summary>
        /// A starting "type" of node is visited
        /// This is an API only function to the CustomExporter so should never be called by IExporter.
        /// </summary>
        /// <param name="node">The representing block node which contains geometries.</param>
        /// <returns>Return an action to continue to parse the nodes or stop.</returns>
        public RenderNodeAction OnViewBegin(ViewNode node)
        {
            // Resets the per-view caches so that instance reuse never crosses views. The geometry
            // cache stack and the light cache are not reset, so they carry over between views,
            // keyed by the view prefix and the geometry id.
            try
            {
                this.m_topInstances = new Dictionary<string, string>();
                this.m_allInstances = new Stack<Dictionary<string, string>>();
                this.m_allInstances.Push(new Dictionary<string, string>());
                this.m_exportedElements = new HashSet<ElementId>();

                this.m_instanceDepth = 0;
                this.m_prefix4LinkedModel.Clear();
                View3D curview = (this.m_doc.GetElement(node.ViewId) as View3D);
                // A section box forces SuppressCache to return true for the whole view.
                this.m_bSectionBox = curview.GetSectionBox().Enabled;
                this.m_currentViewName = curview.Name;
                this.m_currentViewId = curview.Id;
                // Example: Fine detail, phase filter 5 and phase 7 give "Fi_" + "_" + "5_7_",
                // which is "Fi__5_7_".
                this.m_viewSpecialPre = (GetViewDetailLevelPrefixString(curview) + "_" + GetViewPhasePrefixString(curview));

                Trace.WriteLine("SPDExporter: RootName: " + m_currentViewName);
                m_scene.addView(m_currentViewName);

                ExporterUtility.translateCamera(curview, node.GetCameraInfo(), m_scene);

                // solar study
                RenderingSettings rs = curview.GetRenderingSettings();
                // Lights are collected only when the lighting source is neither InteriorSun nor
                // ExteriorSun.
                m_needExportLight = (rs.LightingSource != LightingSource.InteriorSun) && (rs.LightingSource != LightingSource.ExteriorSun);

                bool artificialLightOnly = (rs.LightingSource == LightingSource.ExteriorArtificial) || (rs.LightingSource == LightingSource.InteriorArtificial);
                // Views lit only by artificial light get a background. All other views get an
                // environment with solar settings, and the camera links to it through the ELEM_
                // parameter.
                if (!artificialLightOnly)
                {
                    string curEnvName = ExporterUtility.translateEnvironment(curview, m_scene);
                    ExporterUtility.exportSolarStudy(curview, m_scene.getCurrentView().Environment);
                    m_scene.getCurrentView().Environment.UniqueName = m_currentViewName + curEnvName;
                    m_scene.getCurrentView().Camera.addParameter("ELEM_environment", new SPDParameterValue(m_currentViewName + curEnvName));
                }
                else 
                {
                    ExporterUtility.translateBackground(curview, m_scene);
                }
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while processing view begin for view: {m_currentViewName ?? "Unknown"} (ID: {m_currentViewId})", ex);
            }
            return RenderNodeAction.Proceed;
        }

        /// Ending a view; the traversal stacks must be balanced here.
        public void OnViewEnd(ElementId elementId)
        {

            // Every Begin callback must have been matched by its End by now; any leftover depth or
            // stack entry throws.
            if (m_instanceDepth != 0)
                throw new InvalidOperationException("The instance depth member is in incorrect status.");
            if (m_prefix4LinkedModel.Count != 0)
                throw new InvalidOperationException("The link model depth member is in incorrect status.");
            if (m_nodesCache.Count != 0)
                throw new InvalidOperationException("The node stack is in incorrect status.");
            if (m_subTrfForLight.Count != 0)
                throw new InvalidOperationException("The light sub transform stack is in incorrect status.");
        }

        /// <summary>
        /// Element Skipping, if this callback returns Skip, we skip this element;
        /// otherwise the element is traversed.
        /// </summary>
        /// <param name="elementId"></param>
        /// <returns></returns>
        public RenderNodeAction OnElementBegin(ElementId elementId)
        {
            // For rendering, return proceed, don't exclude any object
            RenderNodeAction returnAction = RenderNodeAction.Proceed;

            try
            {
                // profiler
                m_profiler.NodePreprocessTimer.Start();

                // Set the top elementId
                if (m_instanceDepth == 0)
                {
                    // Nested elements inside instances keep the top-level element id, which is
                    // used for skip checks, link names and light names.
                    m_currentElementId = elementId;
                }

                // The key includes the link prefix, so element 45 in the host model and element 45
                // in link "L123_" are tracked apart.
                m_elementIdStack.Push(m_prefix4LinkedModel.Count > 0 ? m_prefix4LinkedModel.Peek() + elementId : elementId.ToString());

                // The modified-geometry check is done once per key and reused for later visits.
                if (!m_originalGeometryChanged.ContainsKey(m_elementIdStack.Peek()))
                {
                    // The element is looked up in the document on top of the stack, which is the
                    // linked document when inside a link.
                    FamilyInstance familyInstance = this.m_documentStack.Peek().GetElement(elementId) as FamilyInstance;
                    if (familyInstance == null)
                    {
                        m_originalGeometryChanged.Add(m_elementIdStack.Peek(), false);
                    }
                    else
                    {
                        m_originalGeometryChanged.Add(m_elementIdStack.Peek(), familyInstance.HasModifiedGeometry());
                    }
                }

                // create the node ID from the element Id
                String strGeometryNode = elementId + "_GRP";
                if (m_prefix4LinkedModel.Count > 0)
                {
                    strGeometryNode = m_prefix4LinkedModel.Peek() + strGeometryNode;
                }

                var geometeryNodeElement = new SPDGeometryNode();
                geometeryNodeElement.NodeID = strGeometryNode;
                geometeryNodeElement.MeshTransform = Transform.Identity;

                // if the model has changed, write only the unique ID
                if (SuppressCache())
                {
                    // A suppressed node gets a unique suffix and inherits the parent node's
                    // accumulated transform, or identity at the top, so its geometry can be linked
                    // directly at the view root.
                    geometeryNodeElement.NodeID += '_' + (m_nameSuffixPending++).ToString();
                    geometeryNodeElement.MeshTransform = m_nodesCache.Count == 0 ? Transform.Identity :
                            m_nodesCache.Peek().MeshTransform;
                }
                else
                {
                    //exporting cache
                    if (m_instanceDepth == 0 && m_exportedElements.Contains(elementId))
                    {
                        // An element already marked as exported at top level is skipped when it is
                        // seen again in the same view.
                        returnAction = RenderNodeAction.Skip;
                    }
                    if ((m_prefix4LinkedModel.Count == 0 && m_topInstances.ContainsKey(elementId.ToString()))
                        || m_allInstances.Peek().ContainsKey(elementId.ToString()))
                    {
                        returnAction = RenderNodeAction.Skip;
                    }
                }
                // The node is pushed even when Skip is returned, and OnElementEnd pops it.
                m_nodesCache.Push(geometeryNodeElement);

                m_profiler.NodePreprocessTimer.Stop();
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while processing element begin for element ID: {elementId}", ex);
            }

            return returnAction;
        }

        /// <summary>
        /// An element has been traversed into which is in the view_, and there are no more nodes left below the element, 
        /// so we now end the element
        /// </summary>
        /// <param name="elementId"></param>
        public void OnElementEnd(ElementId elementId)
        {
            try
            {
                CollapseTransformStack_GRP(elementId.ToString(), NodeType.Element);
                m_nodesCache.Pop();
                m_elementIdStack.Pop();
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while processing element end for element ID: {elementId}", ex);
            }
        }

        /// <summary>
        /// Shared entry logic for instances and links. It records light bookkeeping, names the node
        /// from the geometry id and link prefix, and chooses the traversal. It always pushes an
        /// ExportIndicator, which ApplyInstanceCacheRule_End pops.
        /// </summary>
        public RenderNodeAction ApplyInstanceCacheRule_Start(string elemGeometryId, Transform instanceTrf, SPDGeometryNode spGeometry)
        {
            if (m_needExportLight)
            {
                if (m_instanceDepth == 1)
                {
                    // Lights found anywhere below this top-level instance are stored under its
                    // geometry id.
                    m_topElemGeometryId = elemGeometryId;
                    m_isLightCached = this.m_cachedLightData.ContainsKey(elemGeometryId);
                }
                if (m_instanceDepth > 1 && !m_isLightCached)
                {
                    // Nested instance transforms are stacked so that OnLight can place each light
                    // relative to the top-level instance.
                    m_subTrfForLight.Push(instanceTrf);
                }
            }

            // create the node ID from the geometry ID
            string nodeID = elemGeometryId + "_GRP";
            if (m_prefix4LinkedModel.Count > 0)
            {
                nodeID = m_prefix4LinkedModel.Peek() + nodeID;
            }
            spGeometry.NodeID = nodeID;
            spGeometry.MeshTransform = instanceTrf;
            // turn on to search cached geometry
            m_skipIndicator.Push(new ExportIndicator());

            // don't use cached geometry
            if (SuppressCache())
            {
                spGeometry.NodeID += '_' + (m_nameSuffixPending++).ToString();
                // Under suppression the transform is accumulated from the parent node, because the
                // link will sit at the view root.
                spGeometry.MeshTransform = m_nodesCache.Peek().MeshTransform.Multiply(instanceTrf);
            }
            else
            {
                // for speed optimzation, adopting cache image
                if (m_instanceDepth == 1 && m_topInstances.ContainsKey(elemGeometryId))
                {
                    // This symbol was already written at top level in this view, so the subtree is
                    // skipped and the End step adds a cached link.
                    return RenderNodeAction.Skip;
                }
                if (m_instanceDepth > 1 && m_allInstances.Peek().ContainsKey(elemGeometryId))
                {
                    if (m_isLightCached)
                    {
                        return RenderNodeAction.Skip;
                    }
                    else
                    {
                        // only visit it for lights
                        m_skipIndicator.Peek().ExportLightOnly = true;
                    }
                }
                else if (m_cachedGeometry.Peek().GetGeometry(elemGeometryId, m_viewSpecialPre) != null)
                {
                    //skip mesh only
                    m_skipIndicator.Peek().SkipMesh = true;
                }
            }
            return RenderNodeAction.Proceed;
        }

        /// Beginning of traversal of an InstanceNode
        public RenderNodeAction OnInstanceBegin(InstanceNode node)
        {
            RenderNodeAction returnAction = RenderNodeAction.Proceed;

            try
            {
                // The geometry id string is the key for naming and for every cache lookup of this
                // instance.
                string symbolIDString = node.GetSymbolGeometryId().AsIdentifier();

                // Instances without a valid symbol are left untouched; OnInstanceEnd tests the
                // same condition, so pushes and pops stay balanced.
                if (node.GetSymbolGeometryId().SymbolId != ElementId.InvalidElementId)
                {
                    m_profiler.NodePreprocessTimer.Start();
                    m_instanceDepth++;
                    Transform tempTrf = node.GetTransform();

                    var spGeometry = new SPDGeometryNode();
                    returnAction = ApplyInstanceCacheRule_Start(symbolIDString, tempTrf, spGeometry);
                    m_nodesCache.Push(spGeometry);
                    m_profiler.NodePreprocessTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while processing instance begin for symbol: {node?.GetSymbolGeometryId()?.AsIdentifier() ?? "Unknown"}", ex);
            }
            
            return returnAction;
        }

        /// <summary>
        /// Shared exit logic. It emits the cached lights of a top-level instance, pops the
        /// indicator and either links to an already written block or collapses the node. It runs
        /// while m_instanceDepth still counts the node being closed.
        /// </summary>
        public void ApplyInstanceCacheRule_End(string elemGeometryId, Transform instanceTrf, NodeType theNodeType)
        {
            if (m_needExportLight)
            {
                if (m_instanceDepth == 1)
                {
                    if (this.m_cachedLightData.ContainsKey(elemGeometryId))
                    {
                        foreach (LightData lightS in this.m_cachedLightData[elemGeometryId])
                        {
                            // Lights are placed by combining the transform of this top-level
                            // instance with each cached relative transform.
                            AddLightElementIntoSPD(lightS, instanceTrf);
                        }
                    }
                    m_topElemGeometryId = "";
                    m_isLightCached = false;
                }
                if (m_instanceDepth > 1 && !m_isLightCached)
                {
                    // This pop mirrors the push in ApplyInstanceCacheRule_Start, which is guarded
                    // by the same depth and cache flag. The flag is cleared only at depth 1, so
                    // both sides see the same value.
                    this.m_subTrfForLight.Pop();
                }
            }

            this.m_skipIndicator.Pop();

            if (SuppressCache())
            {
                this.CollapseTransformStack_GRP(elemGeometryId, theNodeType);
                return;
            }

            if (m_instanceDepth == 1 && this.m_topInstances.ContainsKey(elemGeometryId))
            {
                // The element counts as exported, so a later visit of the same top element in this
                // view is skipped by OnElementBegin.
                if (!m_exportedElements.Contains(m_currentElementId))
                {
                    m_exportedElements.Add(m_currentElementId);
                }
                string spdBlockIndex = this.m_topInstances[elemGeometryId];
                // This is the same name pattern CollapseTransformStack_GRP gives the first
                // instance; AddCachedTopInstance appends "_Cached" to it.
                string linkageName = m_currentViewId.ToString() + "_" + m_currentElementId.ToString() + "_" + elemGeometryId + "_GRP_link";
                if (m_prefix4LinkedModel.Count > 0)
                {
                    linkageName = m_prefix4LinkedModel.Peek() + linkageName;
                }
                this.AddCachedTopInstance(linkageName, spdBlockIndex, instanceTrf);
                return;
            }
            if (m_instanceDepth > 1 && this.m_allInstances.Peek().ContainsKey(elemGeometryId))
            {
                var theLink = new LinkedElement();
                theLink.GeometryName = theLink.LinkageName = this.m_allInstances.Peek()[elemGeometryId];
                // Each reuse gets a new pending suffix so that sibling links to the same block
                // stay distinct.
                theLink.LinkageName += "_link_" + m_nameSuffixPending++;
                var theTrf = new SPDParameterValue.Mat4x4f(instanceTrf);
                theLink.Transform = theTrf.ToString();
                // The link goes to the parent node found by depth, so the reused block appears
                // inside the enclosing instance.
                SPDGeometryNode previousNode = this.GetPreviousGeometryNode(m_instanceDepth, m_prefix4LinkedModel.Count, theNodeType);
                previousNode.SubNodeLinkElements.Add(theLink);
            }
            else
            {
                this.CollapseTransformStack_GRP(elemGeometryId, theNodeType);
            }
        }

        /// <summary>
        /// Ending an Instance in the geometry heirarchy
        /// </summary>
        /// <param name="node"></param>
        public void OnInstanceEnd(InstanceNode node)
        {
            try
            {
                if (node.GetSymbolGeometryId().SymbolId != ElementId.InvalidElementId)
                {
                    Transform tempTrf = node.GetTransform();
                    ApplyInstanceCacheRule_End(node.GetSymbolGeometryId().AsIdentifier(), tempTrf, NodeType.Instance);
                    m_nodesCache.Pop();
                    m_instanceDepth--;
                }
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while processing instance end for symbol: {node?.GetSymbolGeometryId()?.AsIdentifier() ?? "Unknown"}", ex);
            }
        }


        /// <summary>
        /// Begin a new linked model.
        /// </summary>
        /// <param name="node">The linked model node.</param>
        /// <returns>Skip if the model is already cached. Otherwise, Proceed.</returns>
        public RenderNodeAction OnLinkBegin(LinkNode node)
        {
            RenderNodeAction returnAction = RenderNodeAction.Proceed;

            try
            {
                m_profiler.NodePreprocessTimer.Start();
                // Links count as instance levels, which makes the node pushed below the parent of
                // the linked model's elements.
                m_instanceDepth++;
                // handle the symbol ID
                ElementId symbolID = node.SymbolId;
                // handle the transformation
                Transform tempTrf = node.GetTransform();

                var spGeometry = new SPDGeometryNode();
                // Called before the prefix push, so the link node is named with the outer prefix,
                // for example "L123_456_GRP" rather than "L123_L456_456_GRP".
                returnAction = ApplyInstanceCacheRule_Start(symbolID.ToString(), tempTrf, spGeometry);
                m_nodesCache.Push(spGeometry);

                // enter in the linked model document
                Document linkedDoc = node.GetDocument();
                if (linkedDoc != null)
                    m_documentStack.Push(linkedDoc);
                else throw new InvalidOperationException();

                string prefixName = "L" + symbolID + "_";
                if (m_prefix4LinkedModel.Count == 0)
                {
                    m_prefix4LinkedModel.Push(prefixName);
                }
                else
                {
                    // Prefixes accumulate: link 123 in the host model gives "L123_", and link 456
                    // inside it gives "L123_L456_".
                    m_prefix4LinkedModel.Push(m_prefix4LinkedModel.Peek() + prefixName);
                }
                // Each link level gets its own instance dictionary, so ids reused across documents
                // do not match each other.
                m_allInstances.Push(new Dictionary<string, string>());

                // cache for the linked model
                this.m_cachedGeometry.Push(m_cachedGeometry.Peek().GetLinkedGeometryCachedData(symbolID));
                m_profiler.NodePreprocessTimer.Stop();
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while processing link begin for symbol ID: {node?.SymbolId ?? ElementId.InvalidElementId}", ex);
            }

            return returnAction;
        }

        public void OnLinkEnd(LinkNode node)
        {
            try
            {
                Transform tempTrf = node.GetTransform();
                // Runs before the prefix and dictionary pops so that naming matches what
                // ApplyInstanceCacheRule_Start used. The pops that follow undo OnLinkBegin in
                // reverse order.
                this.ApplyInstanceCacheRule_End(node.SymbolId.ToString(), tempTrf, NodeType.LinkedModel);
                m_nodesCache.Pop();
                m_instanceDepth--;
                m_prefix4LinkedModel.Pop();
                m_allInstances.Pop();
                this.m_cachedGeometry.Pop();
                this.m_documentStack.Pop();
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while processing link end for symbol ID: {node?.SymbolId ?? ElementId.InvalidElementId}", ex);
            }

        }

        public RenderNodeAction OnFaceBegin(FaceNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public void OnFaceEnd(FaceNode node)
        {
        }

        public void OnLight(LightNode node)
        {
            try
            {
                m_profiler.AssetTranslationTimer.Start();
                // Cached lights are not collected again. Lights are also skipped when the view
                // uses sun-only lighting.
                if (!m_needExportLight || m_isLightCached)
                    return;

                string spdLightString = m_currentElementId.ToString() + "_light";
                SPDElement spdLight = ExporterUtility.translateLight(spdLightString, node.GetAsset(), m_scene);

                // transformation for light
                Transform trfSource2Camera = ExporterUtility.GetTransformByStack(m_subTrfForLight);
                Transform trfAdjust = new Transform(Transform.Identity);
                // This basis turns the light's local frame a quarter turn about Z: X maps to Y,
                // and Y maps to -X.
                trfAdjust.BasisX = new XYZ(0, 1, 0);
                trfAdjust.BasisY = new XYZ(-1, 0, 0);
                Transform trfLight = node.GetTransform().Multiply(trfAdjust);
                // Result is relative to the top-level instance; AddLightElementIntoSPD prefixes
                // that instance's transform later.
                trfSource2Camera = trfSource2Camera.Multiply(trfLight);

                // light cache
                if (!this.m_cachedLightData.ContainsKey(this.m_topElemGeometryId))
                {
                    // Lights under the same top-level geometry id are appended to one list, which
                    // every later instance of that symbol replays.
                    this.m_cachedLightData.Add(this.m_topElemGeometryId, new List<LightData>());
                }
                this.m_cachedLightData[this.m_topElemGeometryId].Add(new LightData(spdLight, trfSource2Camera));
                m_profiler.AssetTranslationTimer.Stop();
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while processing light node for element ID: {m_currentElementId}", ex);
            }
        }

        public void OnRPC(RPCNode node)
        {
            try
            {
                // In light-only traversal, RPC content is ignored.
                if (m_skipIndicator.Peek().ExportLightOnly)
                {
                    return;
                }

                m_profiler.AssetTranslationTimer.Start();

                var currentNode = m_nodesCache.Peek();

                Asset rpcAsset = node.GetAsset();
                var rpcName = rpcAsset.Name;

                // The RPC node name is the owner node id followed by the asset name.
                string newNodeName = currentNode.NodeID + rpcName;
                var newNode = new SPDGeometryNode();
                newNode.NodeID = newNodeName;
                if (SuppressCache())
                {
                    // Under suppression the RPC placement includes the owner's accumulated
                    // transform, because its link goes to the view root.
                    newNode.MeshTransform = currentNode.MeshTransform.Multiply(node.GetTransform());
                }
                else
                {
                    newNode.MeshTransform = node.GetTransform();
                }
                // The node is pushed temporarily so that collapseTransformStack_RPC and
                // GetPreviousGeometryNode can see it above its owner.
                m_nodesCache.Push(newNode);

                var rpcname = newNodeName + "_RPC_Asset";
                // The RPC asset block is written once per name; later occurrences only add links.
                if (!m_spdWriter.BlockExists(rpcname))
                {
                    var rpcElement = new SPDElement(rpcname);
                    ExporterUtility.translateRPCAsset(rpcAsset, rpcElement, m_scene);

                    rpcElement.Type = "RPC";
                    rpcElement.addParameter("identifier", new SPDParameterValue(rpcName));
                    var spdBlock = saveElementToSPD(rpcElement);

                    int byteSize = 0;
                    // The native buffer is written only when it is non-empty, and it is freed with
                    // FreeHGlobal whenever its pointer is non-null, even if the size is zero.
                    IntPtr dataPtr = RevitAPIInternalAcess.GetPropertyBlobBuffer(rpcAsset, ref byteSize);
                    if (byteSize != 0 && IntPtr.Zero != dataPtr)
                    {
                        spdBlock.AddBinaryLinkWithData("RPC_PropertyBlob", rpcname + ".bin", dataPtr, byteSize);
                    }

                    if (IntPtr.Zero != dataPtr)
                    {
                        Marshal.FreeHGlobal(dataPtr);
                        dataPtr = IntPtr.Zero;
                    }
                }
                newNode.Rpcs.Add(rpcname);

                // Try merging with the geometry cache
                this.collapseTransformStack_RPC();

                m_nodesCache.Pop();
                m_profiler.AssetTranslationTimer.Stop();
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while processing RPC node: {node?.NodeName ?? "Unknown"}", ex);
            }
        }

        public void OnMaterial(MaterialNode node)
        {
            string name = null;
            try
            {
                // In light-only traversal, materials are not translated.
                if (m_skipIndicator.Peek().ExportLightOnly)
                {
                    return;
                }

                m_profiler.AssetTranslationTimer.Start();
                var materialID = node.MaterialId;

                var materialIDString = materialID.ToString();

                // searialize the information with prefix for linked model element
                if (materialID != ElementId.InvalidElementId && m_documentStack.Count() > 1)
                {
                    string prefixName = m_prefix4LinkedModel.Peek();
                    materialIDString = prefixName + materialIDString;
                }

                // An appearance override, such as a decal, takes precedence over the material's
                // own appearance.
                Asset useAsset = null;
                if (node.HasOverriddenAppearance)
                {
                    useAsset = node.GetAppearanceOverride();
                }
                else
                {
                    useAsset = node.GetAppearance();
                }

                Material currentMaterial = this.m_documentStack.Peek().GetElement(materialID) as Material;
                // The name is kept only for the error message below.
                name = currentMaterial != null ? currentMaterial.Name : null;
                exportMaterial(materialIDString, useAsset, node.HasOverriddenAppearance);
                m_profiler.AssetTranslationTimer.Stop();
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation($"Error occurred while processing material node for material \"{name ?? "Unknown"}\" {{{node?.MaterialId ?? ElementId.InvalidElementId}}}", ex);
            }
        }

        /// <summary>
        /// Adds the polymesh to a mesh of the current node, fetched by node id and current material
        /// index. Meshes with the same material in the same node share one mesh entry, and
        /// OnMaterial must have set the index first.
        /// </summary>
        public void OnPolymesh(PolymeshTopology node)
        {
            string spdMeshIndex = null;
            try
            {
                if (m_skipIndicator.Peek().ExportLightOnly)
                {
                    return;
                }

                m_profiler.MeshRetrievingTimer.Start();
                var currentNode = m_nodesCache.Peek();
                spdMeshIndex = currentNode.NodeID + "_" + m_currentMaterialIndex;
                var spdMesh = currentNode.getSPDMesh(spdMeshIndex);

                spdMesh.MaterialName = m_currentMaterialIndex;
                // The material is recorded even when the triangles are skipped, so a cached node
                // still lists the materials it references.
                currentNode.Materials.Add(m_currentMaterialIndex);

                // satisfy the instance cache
                if (!m_skipIndicator.Peek().SkipMesh)
                {
                    spdMesh.Add(node);
                }
                m_profiler.MeshRetrievingTimer.Stop();
            }
            catch (Exception ex)
            {
                // Perform exception handling.
                throw CollectExceptionInformation("Error occurred while processing polymesh: " + (spdMeshIndex ?? "Unknown"), ex);
            }
        }
        #endregion Interface Implementation
        
        #region Exception collection

        // Additional info: private since it's already attached to a Trace log during the exceptions but it could also turned to public
        /// <summary>
        /// Collects information about an exception and returns an augmented exception.
        /// </summary>
        /// <param name="message">User friendly message about the exception.</param>
        /// <param name="ex">The exception raised.</param>
        /// <returns>The introduction message append with the stack trace of the exception.</returns>
        private static Exception CollectExceptionInformation(string message, Exception ex)
        {
            // Only the outer message and each inner exception's Message text are kept. The
            // returned exception has no inner exception attached.
            var exceptionMessage = new StringBuilder();
            exceptionMessage.AppendLine(message);

            var innerException = ex;
            // The do-while loop always records the first exception and then follows InnerException
            // until it reaches null.
            do
            {
                exceptionMessage.AppendLine(innerException.Message);
                innerException = innerException.InnerException;
            } while (innerException != null);

            return new Exception(exceptionMessage.ToString());
        }
        #endregion
    }
}
