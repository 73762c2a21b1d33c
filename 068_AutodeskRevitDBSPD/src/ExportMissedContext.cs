/*
 * Second export pass that writes out only the instances recorded in the missed list. For each
 * view, elements with no record for that view are skipped. An instance whose symbol geometry id
 * matches a record gets a fresh geometry node named from the record, and the polymeshes that
 * follow are gathered into it, one mesh per material. When the instance ends, the node receives
 * the recorded placements and is added to the scene unless the file already has a block of that
 * name. The record is then removed from the shared list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// The second pass over the views: writes the meshes of the instances the first pass skipped,
    /// each under the node name given to it then.
    /// </summary>
    internal class ExportMissedContext : IExportContext
    {
        private readonly List<MissedInstanceData> m_missed;
        private readonly SPDScene m_scene;
        private readonly SPDFile m_file;
        private ElementId m_viewId = ElementId.InvalidElementId;
        private ElementId m_elementId = ElementId.InvalidElementId;
        private MissedInstanceData m_current;
        private SPDGeometryNode m_node;
        private string m_material = string.Empty;

        public ExportMissedContext(List<MissedInstanceData> missed, SPDScene scene, SPDFile file)
        {
            m_missed = missed;
            m_scene = scene;
            m_file = file;
        }

        /// <summary>
        /// An empty list makes Start return false, so no view is walked.
        /// </summary>
        public bool Start() { return m_missed.Count > 0; }
        public void Finish() { }
        public bool IsCanceled() { return false; }

        public RenderNodeAction OnViewBegin(ViewNode node)
        {
            m_viewId = node.ViewId;
            return RenderNodeAction.Proceed;
        }

        public void OnViewEnd(ElementId elementId) { }

        public RenderNodeAction OnElementBegin(ElementId elementId)
        {
            m_elementId = elementId;
            // Both the view and the element must match, since an element can be missed in one view
            // but not in another.
            return m_missed.Any(d => d.ViewId == m_viewId && d.ElemId == elementId) ? RenderNodeAction.Proceed : RenderNodeAction.Skip;
        }

        public void OnElementEnd(ElementId elementId) { }

        public RenderNodeAction OnInstanceBegin(InstanceNode node)
        {
            string id = node.GetSymbolGeometryId().AsIdentifier();
            // A record must match the current view, the current element and the instance's symbol
            // geometry id.
            m_current = m_missed.FirstOrDefault(d => d.ViewId == m_viewId && d.ElemId == m_elementId && d.InstanceGeometryId == id);
            if (m_current != null)
                m_node = new SPDGeometryNode { NodeID = m_current.SPDNodeName };
            return RenderNodeAction.Proceed;
        }

        public void OnInstanceEnd(InstanceNode node)
        {
            if (m_current == null)
                return;
            m_node.SubNodeLinkElements.AddRange(m_current.SubNodes);
            // The block check keeps a node name that is already in the file from being added a
            // second time.
            if (!m_file.BlockExists(m_node.NodeID))
                m_scene.addGeometry(m_node, m_file);
            // Removing the record stops the same instance from being written again if the walk
            // meets it once more.
            m_missed.Remove(m_current);
            m_current = null;
            m_node = null;
        }

        /// <summary>
        /// Linked models are not entered in this pass.
        /// </summary>
        public RenderNodeAction OnLinkBegin(LinkNode node) { return RenderNodeAction.Skip; }
        public void OnLinkEnd(LinkNode node) { }
        public RenderNodeAction OnFaceBegin(FaceNode node) { return RenderNodeAction.Proceed; }
        public void OnFaceEnd(FaceNode node) { }
        public void OnRPC(RPCNode node) { }
        public void OnLight(LightNode node) { }

        public void OnMaterial(MaterialNode node)
        {
            // The material id's text becomes part of the mesh name, so meshes are split per
            // material; for example, node "N" with material 42 collects into mesh "N_42".
            m_material = node.MaterialId.ToString();
        }

        public void OnPolymesh(PolymeshTopology node)
        {
            // Polymeshes met while no recorded instance has set a node are ignored.
            if (m_node == null)
                return;
            SPDMesh mesh = m_node.getSPDMesh(m_node.NodeID + "_" + m_material);
            mesh.MaterialName = m_material;
            // Materials is a list, so a material is added again for every polymesh that uses it.
            m_node.Materials.Add(m_material);
            mesh.Add(node);
        }
    }
}
