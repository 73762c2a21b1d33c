using Autodesk.AdvanceSteel.Geometry;

namespace BellaZo
{
    /// <summary>
    /// One post of a handrail segment: its index, its distance along the segment, its point on
    /// the beam work plane and, for corner posts, where it stands (a mwCnrPostLocation value).
    /// </summary>
    public class Post_Point_Data
    {
        private Point3d m_ptPost;

        public Post_Point_Data()
        {
            PostIndex = -1;
        }

        public int PostIndex { get; set; }

        public double PostDistance { get; set; }

        public int PostType { get; set; }

        /// <summary>Set on a post handed back for an index that does not exist.</summary>
        public bool IsErrorPost { get; private set; }

        public Point3d PostPoint
        {
            get { return m_ptPost; }
            set { m_ptPost = value; }
        }

        /// <summary>Index 0 is the post point; any other index has no point.</summary>
        public Point3d this[int Index]
        {
            get { return Index == 0 ? m_ptPost : null; }
        }

        public void SetPost(int Index, Point3d Point, double Distance)
        {
            PostIndex = Index;
            m_ptPost = Point;
            PostDistance = Distance;
        }

        public void SetErrorPostPoint()
        {
            IsErrorPost = true;
            PostIndex = -1;
            m_ptPost = new Point3d(0.0, 0.0, 0.0);
        }
    }
}
