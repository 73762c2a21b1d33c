/*
 * Collects the scene being exported. addView makes each new view the current one, and
 * getCurrentView returns it until the next addView. Materials, textures and lights are created on
 * first request through one shared helper, which also files each new element in ElementManager by
 * name. Decals and external files are kept in their own maps. addGeometry turns one geometry node
 * into blocks of an SPDFile, and Clear resets the element maps, decals and views for another
 * export.
 */
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// The scene being exported: its views (camera, tone map, background, environment and the
    /// placements of geometry), the materials, textures and lights by name, decals and the
    /// external files the scene refers to.
    /// </summary>
    public class SPDScene
    {
        private readonly Dictionary<string, SPDElement> m_materials = new Dictionary<string, SPDElement>();
        private readonly Dictionary<string, SPDElement> m_textures = new Dictionary<string, SPDElement>();
        private readonly Dictionary<string, SPDElement> m_lights = new Dictionary<string, SPDElement>();
        /// <summary>
        /// Null before the first addView and after Clear, so getCurrentView returns null then.
        /// </summary>
        private SPDView m_currentView;

        public List<SPDView> Views { get; } = new List<SPDView>();
        public List<string> BaseMaterialArray { get; } = new List<string>();
        public Dictionary<string, IList<string>> BaseMaterialMap { get; } = new Dictionary<string, IList<string>>();
        public Dictionary<string, string> ExternalFileManager { get; } = new Dictionary<string, string>();
        public List<string> MissedTextures { get; } = new List<string>();
        public Dictionary<string, SPDDecalElement> Decals { get; } = new Dictionary<string, SPDDecalElement>();

        /// <summary>
        /// Every material, texture and light by name; each entry holds the name and the map it is in.
        /// </summary>
        public Dictionary<string, KeyValuePair<string, Dictionary<string, SPDElement>>> ElementManager { get; } =
            new Dictionary<string, KeyValuePair<string, Dictionary<string, SPDElement>>>();

        public void addView(string viewName)
        {
            m_currentView = new SPDView(viewName);
            Views.Add(m_currentView);
        }

        public SPDView getCurrentView()
        {
            return m_currentView;
        }

        /// <summary>
        /// created is set on every call but is true only when the name was absent. Only a new
        /// element gets an ElementManager entry, and that index is shared by all three maps, so a
        /// texture and a material of the same name leave the entry of whichever was created last.
        /// </summary>
        private SPDElement GetOrAdd(Dictionary<string, SPDElement> map, string name, ref bool created)
        {
            SPDElement element;
            created = !map.TryGetValue(name, out element);
            if (created)
            {
                element = new SPDElement(name);
                map.Add(name, element);
                ElementManager[name] = new KeyValuePair<string, Dictionary<string, SPDElement>>(name, map);
            }
            return element;
        }

        /// <summary>The texture of the name; created tells whether it is new.</summary>
        public SPDElement getTexture(string name, ref bool created) { return GetOrAdd(m_textures, name, ref created); }

        public SPDElement getMaterial(string name, ref bool created) { return GetOrAdd(m_materials, name, ref created); }

        public SPDElement getLight(string name, ref bool created) { return GetOrAdd(m_lights, name, ref created); }

        public bool HasDecalElement(string name) { return Decals.ContainsKey(name); }

        /// <summary>
        /// Dictionary.Add throws when the name is already present, so HasDecalElement is the check
        /// to make first.
        /// </summary>
        public SPDDecalElement creatDecalElement(string name)
        {
            var decal = new SPDDecalElement(name);
            Decals.Add(name, decal);
            return decal;
        }

        /// <summary>Records a "file://" path; its stored name is filled in when the scene is saved.</summary>
        public void addExternalFile(string path)
        {
            // A repeated path is ignored; the value starts as the path itself.
            if (!ExternalFileManager.ContainsKey(path))
                ExternalFileManager.Add(path, path);
        }

        /// <summary>Writes the node: a mesh block per material and a group linking them, its sub-placements and RPCs.</summary>
        public void addGeometry(SPDGeometryNode node, SPDFile file)
        {
            // This group links every mesh, placement and RPC of the node, so one name stands for
            // the whole geometry.
            SPDBlock group = file.AddBlock("Group", node.NodeID);
            // Meshes without facets are skipped, so a node whose meshes are all empty still gets a
            // group, just without mesh links.
            foreach (SPDMesh mesh in node.Meshes.Where(m => m.FacetCount > 0))
            {
                SPDBlock block = file.AddBlock("Mesh", mesh.Name);
                block.AddParameter("points", "floatn", mesh.PointsText, "foot");
                block.AddParameter("indices", "intn", mesh.IndicesText, null);
                if (!string.IsNullOrEmpty(mesh.MaterialName))
                {
                    if (mesh.MaterialName.StartsWith("ProteinLibrary://"))
                        block.AddLink("material", mesh.MaterialName.Substring(17), "ProteinLibrary");
                    else
                        block.AddLink("material", mesh.MaterialName);
                }
                group.AddLink("Element", mesh.Name);
            }
            foreach (LinkedElement link in node.SubNodeLinkElements)
            {
                // A placement block is written once per linkage name in the file. A later node
                // with the same name only links to it and keeps the first transform and geometry.
                if (!file.BlockExists(link.LinkageName))
                {
                    SPDBlock placement = file.AddBlock("Group", link.LinkageName);
                    placement.AddParameter("transform", "double16", link.Transform, null);
                    placement.AddLink("Element", link.GeometryName);
                }
                group.AddLink("Element", link.LinkageName);
            }
            foreach (string rpc in node.Rpcs)
                group.AddLink("Element", rpc);
        }

        /// <summary>
        /// The external files and missed textures are left as they are.
        /// </summary>
        public void Clear()
        {
            m_materials.Clear();
            m_textures.Clear();
            m_lights.Clear();
            ElementManager.Clear();
            Decals.Clear();
            BaseMaterialArray.Clear();
            BaseMaterialMap.Clear();
            Views.Clear();
            m_currentView = null;
        }
    }
}
