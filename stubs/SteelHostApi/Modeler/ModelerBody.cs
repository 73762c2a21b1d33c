// Stand-in for the steel host's modeler API: a body of a model object and its boundary (vertices and faces).
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modeler
{
    public class ModelerBody : System.IDisposable
    {
        /// <summary>A face: indexes of its outer loop's vertices and of each inner loop's.</summary>
        public class FaceInfo
        {
            public int[] OuterContour { get; set; }
            public int[][] InnerContours { get; set; }
        }

        private static readonly int[][] s_BoxFaces =
        {
            new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 },
            new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 }
        };

        private readonly Body m_body;

        public ModelerBody(Body body)
        {
            m_body = body;
        }

        /// <summary>The boundary of the body: the box's 8 corners and its 6 faces (outward loops, no holes).</summary>
        public void getBrepInfo(out Point3d[] vertices, out FaceInfo[] faces)
        {
            vertices = m_body.GetCorners();
            faces = new FaceInfo[s_BoxFaces.Length];
            for (int i = 0; i < faces.Length; i++)
                faces[i] = new FaceInfo { OuterContour = (int[])s_BoxFaces[i].Clone() };
        }

        /// <summary>Releases the body (a managed box here: nothing to free).</summary>
        public void Dispose()
        {
        }
    }
}
