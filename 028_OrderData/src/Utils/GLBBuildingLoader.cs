/*
 * Turns a downloaded GLB building model into Revit DirectShape elements. The instance path runs
 * ParseRepresentationString to fill the building representation, then GetDownloadURLAndFileName to
 * name the download, then CreateModels, which passes the base class's local file path and
 * geolocation transform to the static Load. Load parses the file and picks one material. It moves
 * every mesh point by the transform and checks the overall bounding box, then in its own
 * transaction builds one DirectShape per mesh through CreateDirectShapeFromMeshData, letting a
 * callback add attribution parameters. CreateDirectShapes and its transaction wrapper reuse the
 * same mesh builder for meshes passed in directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.ApplicationServices;
using OrderData.Properties;
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;

namespace OrderData.Utils
{
    public class GLBBuildingLoader : DataLoader
    {
        /// <summary>
        /// Set only by ParseRepresentationString; GetDownloadURLAndFileName reads its members
        /// directly, so parsing has to succeed before that call.
        /// </summary>
        private BuildingDataRepresentation m_buildingRep;
        public GLBBuildingLoader(string representationStr,
            string geolocationJSONString, string attributionJSONString)
            :base(representationStr, geolocationJSONString, attributionJSONString)
        {
        }

        /// <summary>
        /// Deserializes the representation JSON with Newtonsoft into m_buildingRep; a JSON null
        /// gives false with a debug warning, and malformed text throws out of this method since
        /// nothing here catches it.
        /// </summary>
        public override bool ParseRepresentationString()
        {
            m_buildingRep = JsonConvert.DeserializeObject<BuildingDataRepresentation>(m_representationJSONStr);

            if (m_buildingRep == null)
            {
                Application.PostInHouseDbgWarn("Failed to parse building data.");
                return false;
            }
            return true;
        }

        public override void GetDownloadURLAndFileName(out string url, out string fileName)
        {
            url = m_buildingRep.ServiceEndpoint;
            // The file name joins the element id and the format with a dot, so ElementId "b1" with
            // Format "glb" gives "b1.glb".
            fileName = m_buildingRep.ElementId + "." + m_buildingRep.Format;
        }

        public override ConvertResult CreateModels(Document revitDoc)
        {
            // The lambda runs once for each DirectShape that Load creates, and it converts the
            // attribution JSON again on every run, so each shape gets the same parameter set.
            return Load(
                revitDoc,
                m_localFilePath,
                m_geoTransform,
                ds =>
                {
                    // Apply attribution data to the new component.
                    IDictionary<BuiltInParameter, string> attributionDataDic =
                        Utilities.ConvertAttributionParameters(m_attributionJSONString);

                    if (attributionDataDic != null)
                    {
                        foreach (var pair in attributionDataDic)
                        {
                            // Each BuiltInParameter key is wrapped in an ElementId so its text can
                            // be set on the shape; a null dictionary leaves the shape without
                            // attribution.
                            ds.AddParam(new ElementId(pair.Key), new StringParameterValue(pair.Value));
                        }
                    }
            });
        }

        /// <summary>
        /// Replaces each entry of Points with its transformed point, so the caller's MeshData
        /// objects are changed in place; a null mesh list or null transform leaves everything as it
        /// is.
        /// </summary>
        static void ApplyGeolocationTranform(List<MeshData> meshes, Transform trf)
        {
            if(meshes == null || trf == null)
            {
                return;
            }
            foreach (MeshData mesh in meshes)
            {
                for (int pIdx = 0; pIdx < mesh.Points.Count; pIdx++)
                {
                    mesh.Points[pIdx] = trf.OfPoint(mesh.Points[pIdx]);
                }
            }
        }
        
        /// <summary>
        /// Returns ParseFileFailed when the GLB cannot be read, ModelTooFarAway when the bounding
        /// check rejects it, Succeeded after a commit, and CreateModelFailed for every other
        /// failure, including exceptions caught below.
        /// </summary>
        public static ConvertResult Load(Document revitDoc,
            string glbFilePath, Transform trf, Action<DirectShape> postCreateDSEvent = null)
        {
            try
            {
                Reader glbParser = new Reader();
                // The debug-mode flag lets the parser try to repair the file while reading it.
                var enableTryfix = Application.IsDebugModeSet("EnableTryFixGLBFile");
                if (!glbParser.ParseGLB(glbFilePath, enableTryfix))
                {
                    Application.PostInHouseDbgWarn("Failed to parse the glb file.");
                    return ConvertResult.ParseFileFailed;
                }
                var materialsCollector = new FilteredElementCollector(revitDoc);
                materialsCollector.WherePasses(new ElementClassFilter(typeof(Material)));
                var allMaterials = materialsCollector.ToElements();
                // The document must hold at least one material, because every face built later is
                // given a material id.
                if (allMaterials == null || allMaterials.Count < 1)
                {
                    Application.PostInHouseDbgWarn("No material found in the document.");
                    return ConvertResult.CreateModelFailed;
                }

                // Takes the first material whose class equals "Concrete" in collector order;
                // without one, the first material of any class is used instead.
                Material concreteMaterial = null;
                foreach (Element material in allMaterials)
                {
                    Material curMaterial = material as Material;
                    if(curMaterial != null)
                    {
                        if (curMaterial.MaterialClass.CompareTo("Concrete") == 0)
                        {
                            concreteMaterial = curMaterial;
                            break;
                        }
                    }
                   
                }

                ElementId materialId = concreteMaterial == null ? allMaterials.FirstOrDefault()?.Id : concreteMaterial.Id;
                if (materialId == ElementId.InvalidElementId)
                {
                    Application.PostInHouseDbgWarn("Failed to get a valid material id.");
                    return ConvertResult.CreateModelFailed;
                }

                // All shapes are created in this one transaction, so a failed commit keeps none of
                // them.
                using (Transaction trans = new Transaction(revitDoc, Resources.ConvertBuildingTransactionName))
                {
                    if (trans.Start() != TransactionStatus.Started)
                    {
                        Application.PostInHouseDbgWarn("Start transaction failed.");
                        return ConvertResult.CreateModelFailed;
                    }

                    // Transforming before the bounding check means the check sees model
                    // coordinates, not the file's own coordinates.
                    var meshes = glbParser.GetMeshes(false);
                    ApplyGeolocationTranform(meshes, trf);

                    // check whether this building is within the maximum distance from the original of the scene.
                    var pointsInMeshes = new List<XYZ>();
                    foreach (var mesh in meshes)
                    {
                        pointsInMeshes.AddRange(mesh.Points);
                    }

                    // The box starts as the first point and grows to cover the rest; for points
                    // (0,0,0), (5,2,1) and (-3,4,0) it ends at min (-3,0,0) and max (5,4,1). With
                    // no points at all, the index throws and the catch returns CreateModelFailed.
                    var bb = new Outline(pointsInMeshes[0], pointsInMeshes[0]);
                    foreach (var pt in pointsInMeshes)
                    {
                        bb.AddPoint(pt);
                    }
                    var passed = CommonUtils.CheckBoundingBox(bb);
                    if (passed == false)
                    {
                        // No shapes have been created yet when this returns.
                        return ConvertResult.ModelTooFarAway;
                    }

                    // A mesh that fails to build gives null and is skipped without stopping the
                    // loop; only created shapes reach the callback.
                    foreach (var mesh in meshes)
                    {
                        // Buildings loaded here go into the Site category rather than the Generic
                        // Model default used for a null category.
                        DirectShape ds = CreateDirectShapeFromMeshData(
                            revitDoc, mesh, new ElementId(BuiltInCategory.OST_Site), materialId);

                        // Invoke callback for setting other parameters of the DirectShape.
                        if (ds != null)
                        {
                            postCreateDSEvent?.Invoke(ds);
                        }
                    }
                    if (trans.Commit() != TransactionStatus.Committed)
                    {
                        // The transaction is rolled back explicitly after a failed commit before
                        // the failure is reported.
                        trans.RollBack();
                        Application.PostInHouseDbgWarn("Commit transaction failed.");
                        return ConvertResult.CreateModelFailed;
                    }
                }

                return ConvertResult.Succeeded;
            }
            catch (Exception ex)
            {
                // Any exception, from parsing or from geometry creation, is logged with its
                // message and falls through to CreateModelFailed.
                Application.PostInHouseDbgWarn("GLBBuildingLoader::Load failed: " + ex.Message);
            }
            return ConvertResult.CreateModelFailed;
        }

        /// <summary>
        /// Find the building material id in the document. Prefer a material of class "Concrete".
        /// </summary>
        /// <param name="revitDoc">The Revit document to search for the material.</param>
        /// <returns>The ElementId of the building material, or ElementId.InvalidElementId if not found.</returns>
        static ElementId FindBuildingMaterialId(Document revitDoc)
        {
            var materialsCollector = new FilteredElementCollector(revitDoc);
            materialsCollector.WherePasses(new ElementClassFilter(typeof(Material)));
            var allMaterials = materialsCollector.ToElements();
            if (allMaterials == null || allMaterials.Count < 1)
            {
                return ElementId.InvalidElementId;
            }

            foreach (Element material in allMaterials)
            {
                Material curMaterial = material as Material;
                if (curMaterial != null && curMaterial.MaterialClass.CompareTo("Concrete") == 0)
                {
                    return curMaterial.Id;
                }
            }

            // Without a Concrete match, the first material of any class is returned, which is the
            // same choice Load makes.
            return allMaterials.FirstOrDefault()?.Id ?? ElementId.InvalidElementId;
        }

        /// <summary>
        /// Create a DirectShape for each meshData in the given collection within the active transaction.
        /// The caller is responsible for starting/committing the transaction.
        /// Skips meshes that fail to produce geometry (e.g., invalid face indices).
        /// </summary>
        /// <param name="revitDoc">The Revit document.</param>
        /// <param name="category">DirectShape category to use for the Revit direct shapes (Building, Site, etc.).</param>
        /// <param name="meshes">Mesh data to convert into DirectShapes.</param>
        /// <returns>ConvertResult.Succeeded if at least one DirectShape was created; ConvertResult.CreateModelFailed otherwise.</returns>
        public static ConvertResult CreateDirectShapes(Document revitDoc, BuiltInCategory category, IList<MeshData> meshes)
        {
            if (meshes == null || meshes.Count == 0)
            {
                return ConvertResult.CreateModelFailed;
            }

            // The material lookup runs once, and every mesh shares its result.
            ElementId materialId = FindBuildingMaterialId(revitDoc);
            if (materialId == ElementId.InvalidElementId)
            {
                Application.PostInHouseDbgWarn("No material found in the document.");
                return ConvertResult.CreateModelFailed;
            }

            ElementId categoryId = new ElementId(category);
            int successCount = 0;

            // One failing mesh does not stop the rest: with three meshes of which one fails, two
            // shapes are created and the result is Succeeded.
            foreach (var mesh in meshes)
            {
                DirectShape ds = CreateDirectShapeFromMeshData(revitDoc, mesh, categoryId, materialId);
                if (ds != null)
                {
                    successCount++;
                }
            }
           
            return successCount > 0 ? ConvertResult.Succeeded : ConvertResult.CreateModelFailed;
        }

        /// <summary>
        /// Wrap CreateDirectShapes() in a new transaction. Use this overload when the caller is not
        /// already inside a transaction.
        /// </summary>
        /// <param name="revitDoc">The Revit document.</param>
        /// <param name="category">DirectShape category to use for the Revit direct shapes.</param>
        /// <param name="meshes">Mesh data to convert into DirectShapes.</param>
        /// <returns>ConvertResult.Succeeded if the transaction committed successfully; the failing result otherwise.</returns>
        public static ConvertResult CreateDirectShapesWithTransaction(Document revitDoc, BuiltInCategory category, IList<MeshData> meshes)
        {
            using (Transaction trans = new Transaction(revitDoc, Resources.ConvertBuildingTransactionName))
            {
                if (trans.Start() != TransactionStatus.Started)
                {
                    Application.PostInHouseDbgWarn("Start transaction failed.");
                    return ConvertResult.CreateModelFailed;
                }

                ConvertResult result = CreateDirectShapes(revitDoc, category, meshes);
                if (result != ConvertResult.Succeeded)
                {
                    // The transaction is rolled back before the failing result is passed on.
                    trans.RollBack();
                    return result;
                }

                if (trans.Commit() != TransactionStatus.Committed)
                {
                    Application.PostInHouseDbgWarn("Commit transaction failed.");
                    return ConvertResult.CreateModelFailed;
                }
            }
            return ConvertResult.Succeeded;
        }

        /// <summary>
        /// Builds one DirectShape from a single mesh and gives every triangle the same material. It
        /// returns null for a null mesh, bad indices, a failed build or any exception, and posts a
        /// debug warning in each case except the null mesh.
        /// </summary>
        public static DirectShape CreateDirectShapeFromMeshData(Document doc, MeshData mesh, 
            ElementId categoryId, ElementId materialId)
        {
            try
            {
                if (mesh == null)
                {
                    return null;
                }

                var vertices = mesh.Points;
                var indices = mesh.Triangles;
                // Needs at least three points and a non-empty index list whose length is a
                // multiple of three, since each consecutive triple is one triangle: 12 indices
                // make 4 faces, while 10 are rejected.
                if (vertices == null || vertices.Count < 3 ||
                    indices == null || indices.Count < 3 || indices.Count % 3 != 0)
                {
                    Application.PostInHouseDbgWarn("Invalid mesh data.");
                    return null;
                }

                TessellatedShapeBuilder tesselatedShapeBuilder = new TessellatedShapeBuilder();
                // The face set is opened as a solid face set, matching the Solid target set after
                // it is closed.
                tesselatedShapeBuilder.OpenConnectedFaceSet(true);
                // create the shape faces
                for (int faceIdx = 0; faceIdx < indices.Count; faceIdx += 3)
                {
                    int vertexIndex1 = (int)indices[faceIdx];
                    int vertexIndex2 = (int)indices[faceIdx + 1];
                    int vertexIndex3 = (int)indices[faceIdx + 2];

                    // Validate vertex indices
                    if (vertexIndex1 >= vertices.Count || 
                        vertexIndex2 >= vertices.Count || 
                        vertexIndex3 >= vertices.Count)
                    {
                        Application.PostInHouseDbgWarn($"Invalid vertex index in face {faceIdx / 3}");
                        return null;
                    }

                    List<XYZ> vertexPoints = new List<XYZ> {
                        vertices[vertexIndex1],
                        vertices[vertexIndex2],
                        vertices[vertexIndex3] };

                    TessellatedFace face = new TessellatedFace(vertexPoints, materialId);
                    tesselatedShapeBuilder.AddFace(face);
                }

                tesselatedShapeBuilder.CloseConnectedFaceSet();
                // With target Solid and fallback Abort, the builder is told not to settle for
                // non-solid geometry when the faces do not form a solid.
                tesselatedShapeBuilder.Target = TessellatedShapeBuilderTarget.Solid;
                tesselatedShapeBuilder.Fallback = TessellatedShapeBuilderFallback.Abort;
                tesselatedShapeBuilder.Build();
                var result = tesselatedShapeBuilder.GetBuildResult();
                if (result == null)
                {
                    Application.PostInHouseDbgWarn("Failed to build geometry from mesh data");
                    return null;
                }

                // Create a related direct shape
                categoryId = categoryId ?? new ElementId(BuiltInCategory.OST_GenericModel);
                DirectShape ds = DirectShape.CreateElement(doc, categoryId);
                ds.SetShape(result.GetGeometricalObjects());

                return ds;
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn($"Failed to create DirectShape: {ex.Message}");
                return null;
            }
        }
    }
}
