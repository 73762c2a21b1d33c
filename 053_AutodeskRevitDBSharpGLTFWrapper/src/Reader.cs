/*
 * Loads a binary glTF (GLB) into a stored ModelRoot, then walks every scene's node tree and turns
 * each triangle-list primitive into a MeshData with world-space points in Revit's Z-up axes,
 * optional normals and that primitive's own index list. GetMeshes reads the stored model directly,
 * so a ParseGLB overload must succeed first. Parse failures produce a debug warning and a false
 * return, not an exception. Primitives that can't be read are skipped, so the result may hold
 * fewer meshes than the file has primitives.
 */
using Autodesk.Revit.ApplicationServices;
using SharpGLTF.Schema2;
using SharpGLTF.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace Autodesk.Revit.DB.SharpGLTFWrapper
{
    /// <summary>
    /// File reader sharpGLTF wrapper class.
    /// </summary>
    public class Reader
    {
        // fields
        private ModelRoot m_glbModelRoot;

        /// <summary>
        /// Parses the inputted glb file. Return true if no exceptions is thrown; otherwise return false.
        /// </summary>
        /// <param name="glbFilePath">glb file absolute path.</param>
        /// <param name="bTryFixWhenValidate">Indicates whether to try to fix the triangle winding. Default is false.</param>
        /// <returns></returns>
        public bool ParseGLB(string glbFilePath, bool bTryFixWhenValidate = false)
        {
            try
            {
                // The try-fix settings are built on every call but passed only when
                // bTryFixWhenValidate is true; otherwise null leaves validation to the library's
                // defaults.
                ReadSettings validSettings = new ReadSettings();
                validSettings.Validation = ValidationMode.TryFix;

                // If Load throws, this assignment never runs, so a model from an earlier
                // successful call stays in the field even though false is returned.
                m_glbModelRoot = ModelRoot.Load(glbFilePath, bTryFixWhenValidate ? validSettings : null);

                // return true if successfully load.
                return m_glbModelRoot != null;
            }
            catch (DataException e)
            {
                Application.PostInHouseDbgWarn("Validate the GLB file failed due to exception: " + e.Message, "Jordan Vale", "11/11/2025");
                return false;
            }
            catch (Exception e)
            {
                Application.PostInHouseDbgWarn("Unknown failure when parse the GLB file due to exception: " + e.Message, "Jordan Vale", "11/11/2025");
                return false;
            }
        }

        /// <summary>
        /// Takes a glb file in binary format (byte array) and parses it.
        /// Return true if no exceptions is thrown; otherwise return false.
        /// </summary>
        /// <param name="bytes"></param>
        public bool ParseGLB(byte[] bytes, bool bTryFixWhenValidate = false)
        {
            try
            {
                ReadSettings validSettings = new ReadSettings();
                validSettings.Validation = ValidationMode.TryFix;

                // Wraps the whole array without copying; a null array throws here and is reported
                // by the general catch.
                ArraySegment<Byte> bytesSeg = new ArraySegment<byte>(bytes);

                m_glbModelRoot = ModelRoot.ParseGLB(bytesSeg, bTryFixWhenValidate ? validSettings : null);

                // return true if successfully load.
                return m_glbModelRoot != null;
            }
            catch (DataException e)
            {
                Application.PostInHouseDbgWarn("Validate the GLB stream failed due to exception: " + e.Message, "Jordan Vale", "11/11/2025");
                return false;
            }
            catch (Exception e)
            {
                Application.PostInHouseDbgWarn("Unknown failure when parse the GLB stream due to exception: " + e.Message, "Jordan Vale", "11/11/2025");
                return false;
            }
        }

        /// <summary>
        /// Retrieves mesh data from all meshes in the GLB.
        /// </summary>
        /// <param name="wantNormals">Indicates whether to generate normal data. Default is false.</param>
        public List<MeshData> GetMeshes(bool wantNormals)
        {
            var meshes = new List<MeshData>();

            foreach (var scene in m_glbModelRoot.LogicalScenes)
            {
                foreach (var node in scene.VisualChildren)
                {
                    CollectMeshesFromNode(node, wantNormals, meshes);
                }
            }
            return meshes;
        }
        /// <summary>
        /// Depth-first walk that appends one MeshData per readable triangle primitive, then
        /// recurses into each child with the same list, so parents' meshes come before their
        /// children's.
        /// </summary>
        private void CollectMeshesFromNode(Node node, bool wantNormals, List<MeshData> meshes)
        {
            if (node == null)
                return;

            // WorldMatrix already includes every ancestor's transform, so nested nodes land in one
            // world frame without the recursion passing matrices down.
            Matrix4x4 worldMatrix = node.WorldMatrix;

            if (node.Mesh != null)
            {
                foreach (var prim in node.Mesh.Primitives)
                {
                    // Only plain triangle lists map directly onto the flat index triples that
                    // MeshData holds.
                    if (prim == null || prim.DrawPrimitiveType != PrimitiveType.TRIANGLES)
                    {
                        Application.PostInHouseDbgWarn("Invalid primitive or the type isn't triangle list, we now skipping it.", "Casey Lind", "03/30/2026");
                        continue;
                    }

                    var (points, normals, triangles, error) = ParseGLBToMesh(prim, wantNormals, worldMatrix);

                    // A primitive that fails to parse is dropped silently, unlike the type check
                    // above.
                    if (error == null)
                    {
                        meshes.Add(new MeshData
                        {
                            Points = points,
                            Normals = normals,
                            Triangles = triangles
                        });
                    }
                }
            }

            // Recurse into children
            foreach (var child in node.VisualChildren)
            {
                CollectMeshesFromNode(child, wantNormals, meshes);
            }
        }
        /// <summary>
        /// Returns either all three lists with a null error, or nulls with a message; indices stay
        /// relative to this primitive's own points list.
        /// </summary>
        private (List<XYZ> Points, List<XYZ> Normals, List<uint> Triangles, string Error) ParseGLBToMesh(
            MeshPrimitive prim, bool wantNormals, Matrix4x4? worldMatrix)
        {
            if (prim == null)
                return (null, null, null, "Unable to get primitive for mesh.");

            var posAccessor = prim.GetVertexAccessor("POSITION");
            if (posAccessor == null || posAccessor.Dimensions != SharpGLTF.Schema2.DimensionType.VEC3)
                return (null, null, null, "Unable to get VEC3 POSITION vertex accessor.");

            var pointsArray = posAccessor.AsVector3Array();
            if (pointsArray == null)
                return (null, null, null, "Unable to get points as Vector3Array.");

            List<uint> indices;
            // Non-indexed primitives draw vertices in order, so an identity sequence is built: 6
            // points give 0..5, that is triangles (0,1,2) and (3,4,5).
            if (prim.IndexAccessor != null)
                indices = prim.IndexAccessor.AsIndicesArray().ToList();
            else
            {
                indices = new List<uint>(pointsArray.Count);
                for (uint i = 0; i < pointsArray.Count; ++i)
                    indices.Add(i);
            }

            // Rejects anything under one triangle, e.g. 2 points, or 3 points with a 2-entry index
            // buffer.
            if (pointsArray.Count < 3 || indices.Count < 3)
                return (null, null, null, "Not enough points or face indices found to create mesh.");

            List<XYZ> points = worldMatrix.HasValue
                ? pointsArray.Select(p => MakePoint(Vector3.Transform(p, worldMatrix.Value))).ToList()
                : pointsArray.Select(MakePoint).ToList();

            List<XYZ> normals = wantNormals ? GetNormals(prim, posAccessor.Count, worldMatrix) : null;

            return (points, normals, indices, null);
        }
        /// <summary>
        /// Gives normals only when the NORMAL accessor is VEC3 with exactly one entry per position,
        /// so Normals lines up with Points index for index; otherwise null, even when normals were
        /// requested.
        /// </summary>
        private static List<XYZ> GetNormals(MeshPrimitive prim, int count, Matrix4x4? worldMatrix)
        {
            var normalsAccessor = prim.GetVertexAccessor("NORMAL");
            if (normalsAccessor != null &&
                normalsAccessor.Dimensions == SharpGLTF.Schema2.DimensionType.VEC3 &&
                normalsAccessor.Count == count)
            {
                var normalsArray = normalsAccessor.AsVector3Array();
                // TransformNormal ignores the matrix's translation, so moving a node doesn't shift
                // its normals.
                return worldMatrix.HasValue
                    ? normalsArray?.Select(n => MakePoint(Vector3.TransformNormal(n, worldMatrix.Value))).ToList()
                    : normalsArray?.Select(MakePoint).ToList();
            }

            return null;
        }
        /// <summary>
        /// Swaps glTF's Y-up axes for Revit's Z-up: (x, y, z) becomes (x, -z, y), so glTF up
        /// (0,1,0) maps to (0,0,1); the writer's (x, z, -y) mapping undoes this.
        /// </summary>
        private static XYZ MakePoint(Vector3 pt)
        {
            // glTF is right-handed Y is up, Revit is right-handed Z is up
            return new XYZ(pt.X, -pt.Z, pt.Y);
        }
    }
}
