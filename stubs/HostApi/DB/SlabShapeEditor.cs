// Stand-in for the CAD host's data-model API: SlabShapeEditor, moves the corner vertices of a floor's boundary up or down.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class SlabShapeEditor : APIObject
    {
        private readonly Floor m_floor;
        private SlabShapeVertexArray m_vertices = new SlabShapeVertexArray();

        internal SlabShapeEditor(Floor floor) => m_floor = floor;

        public bool IsEnabled { get; private set; }

        /// <summary>Starts shape editing: one vertex at each corner of the floor's boundary loops, on its top face.</summary>
        public void Enable()
        {
            if (IsEnabled)
                return;
            IsEnabled = true;
            m_vertices = new SlabShapeVertexArray(m_floor.Profile.SelectMany(l => l).Select(c => new SlabShapeVertex
            {
                Position = m_floor.GetVerticalProjectionPoint(c.GetEndPoint(0), FloorFace.Top)
            }));
        }

        public SlabShapeVertexArray SlabShapeVertices => m_vertices;

        /// <summary>Moves the vertex up (or down) by the offset.</summary>
        public SlabShapeVertex ModifySubElement(SlabShapeVertex vertex, double offset)
        {
            vertex.Position = new XYZ(vertex.Position.X, vertex.Position.Y, vertex.Position.Z + offset);
            return vertex;
        }
    }
}
