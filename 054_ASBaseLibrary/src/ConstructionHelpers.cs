using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace ASBaseLibrary
{
    public class ConstructionHelpers
    {
        //These values are used to determine if the value for a specific attribute should be
        //in read_only (i.e. not editable) or read_and_write (i.e. editable)
        private const int ATTRIBUTE_READ_ONLY = 0;
        private const int ATTRIBUTE_ALLOW_EDIT = 1;

        private static AstSTEELAUTOMATIONLib.Joint m_Joint;

        
        internal static void Initialise(AstSTEELAUTOMATIONLib.Joint JointObject)
        {
            //private method of a USER level assembly.
            //Only called inside the UPG (internally) when the UPF control is loaded.
            //The second instance of this assembly in the 'main thread' does not have
            //this method available (it is not compiled).  The object therefore remains
            //'nothing' and will never be initialised.
            m_Joint = JointObject;
        }
        

        /// <summary>
        /// Builds a new Point3d on each call, so every caller gets its own object.
        /// </summary>
        public static Point3d ConstructPoint3d(double X, double Y, double Z)
        {
            Point3d Point = new Point3d();
            Point.Create(X, Y, Z);
            return Point;
        }

        /// <summary>
        /// Returns a separate Point3d set from SourcePoint rather than SourcePoint itself.
        /// </summary>
        public static Point3d ConstructPoint3d(Point3d SourcePoint)
        {
            Point3d p = new Point3d();
            p.setFrom(SourcePoint);
            return p;
        }

        /// <summary>
        /// Each get builds a new vector, so a caller that scales or negates the result does not
        /// affect later reads.
        /// </summary>
        public static Vector3d XAxis
        {
            get
            {
                return ConstructVector3d(1, 0, 0);
            }
        }

        public static Vector3d YAxis
        {
            get
            {
                return ConstructVector3d(0, 1, 0);
            }
        }

        public static Vector3d ZAxis
        {
            get
            {
                return ConstructVector3d(0, 0, 1);
            }
        }

        
        public static Vector3d ConstructVector3d(double X, double Y, double Z)
        {
            Vector3d Vector = new Vector3d();
            Vector.Create(X, Y, Z);
            return Vector;
        }

        public static Vector3d ConstructVector3d(Vector3d SourceVector)
        {
            Vector3d ResultVector = new Vector3d();
            ResultVector.setFrom(SourceVector);
            return ResultVector;
        }

        /// <summary>
        /// A role of the given name and class for an object the rule creates. With AllowEdit the
        /// user may change its attributes (ATTRIBUTE_ALLOW_EDIT), otherwise they are read only.
        /// </summary>
        public static Role ConstructRole(string RoleName, eClassType ClassType, bool AllowEdit = false)
        {
            Role NewRole = new RoleClass();
            NewRole.Name = RoleName;
            NewRole.ClassType = ClassType;
            NewRole.AttributesEditable = (AllowEdit ? ATTRIBUTE_ALLOW_EDIT : ATTRIBUTE_READ_ONLY) == ATTRIBUTE_ALLOW_EDIT;
            return NewRole;
        }

        public static LineSeg3d ConstructLineSeg3d(Point3d StartPoint, Point3d EndPoint)
        {
            LineSeg3d LineSeg = new LineSeg3d();
            // CreateFromPoints_2 is bound by name at run time. A wrong name or argument list fails
            // only when this line runs, with a reflection exception rather than a compile error.
            LineSeg.GetType().InvokeMember("CreateFromPoints_2", System.Reflection.BindingFlags.InvokeMethod, null, LineSeg, new object[] { StartPoint, EndPoint });
            return LineSeg;
        }

        public static Line3d ConstructLine3d(Point3d StartPoint, Point3d EndPoint)
        {
            Line3d Line = new Line3d();
            Line.CreateFromPoints(StartPoint,EndPoint);
            return Line;
        }

        
    }
}
