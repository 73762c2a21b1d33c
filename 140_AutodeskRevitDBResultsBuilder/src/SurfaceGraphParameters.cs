namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for surface graph parameters, which contains the parameters for generating surface graph, surface graph collection and surface graph envelope.
    /// </summary>
    public class SurfaceGraphParameters
    {
        private XYZ directionX;
        private XYZ directionZ;
        private SurfaceGraphDirectionType directionType;
        private UnitsSystem unitsSystem;

        /// <summary>
        /// Constructor. A surface graph parameters whose unitsSystem = UnitsSystem.Unknown is created, 
        /// which provides the input arguments of methods IAnalyticalResultSchema::GetSurfaceGraphCollection() 
        /// and IAnalyticalResultSchema::GetSurfaceGraphEnvelope().
        /// Its value is used to compute the domain limits from analytical model curves.
        /// </summary>
        public SurfaceGraphParameters():this(UnitsSystem.Unknown)
        {
        }

        /// <summary>
        /// Constructor. A surface graph parameters whose DirectionType = default is created, 
        /// which provides the input arguments of method IAnalyticalResultSchema::GetSurfaceGraphCollection() 
        /// and IAnalyticalResultSchema::GetSurfaceGraphEnvelope(). 
        /// Its value is used to compute the domain limits from analytical model curves.
        /// </summary>
        /// <param name="unitsSystem">Input parameter. Must be equal to one acceptable value of UnitsSystem.</param>
        public SurfaceGraphParameters(UnitsSystem unitsSystem)
        {
            // Default direction type uses global X with a zero Z, which LocalCoordinateSystem
            // later resolves to the global Z axis.
            directionType = SurfaceGraphDirectionType.Default;
            directionX = XYZ.BasisX;
            directionZ = XYZ.Zero;
            this.unitsSystem = unitsSystem;
        }

        /// <summary>
        /// Constructor. A surface graph parameters whose DirectionType = CustomLocalPlane is created, 
        /// which provides the input arguments of method IAnalyticalResultSchema::GetSurfaceGraphCollection(). 
        /// Its value is used to compute the domain limits from analytical model curves.
        /// </summary>
        /// <param name="unitsSystem">Input parameter. Must be equal to one acceptable value of UnitsSystem.</param>
        /// <param name="localCoordinateSystem">Input parameter. Local coordinate system in the plane of the graph, with X axis oriented from lower to higher values and Z axis pointing toward the viewer.</param>
        public SurfaceGraphParameters(UnitsSystem unitsSystem, Transform localCoordinateSystem)
        {
            // Only the X and Z axes are taken from the transform; its origin and Y axis are
            // discarded, and Y is rebuilt on read.
            directionType = SurfaceGraphDirectionType.CustomLocalPlane;
            directionX = localCoordinateSystem.BasisX;
            directionZ = localCoordinateSystem.BasisZ;
            this.unitsSystem = unitsSystem;
        }

        /// <summary>
        /// Get the X axis representing the local coordinate system.
        /// </summary>
        public XYZ DirectionX
        {
            // Setters accept any vector; they do not normalise it or check that X and Z are
            // perpendicular.
            get { return directionX; }
            set { directionX = value; }
        }

        /// <summary>
        /// Get the Z axis representing the local coordinate system.
        /// </summary>
        public XYZ DirectionZ
        {
            get { return directionZ; }
            set { directionZ = value; }
        }

        /// <summary>
        /// Get the local coordinate system representing the surface graph parameters.
        /// </summary>
        public Transform LocalCoordinateSystem
        {
            get
            {
                // A fresh transform is built on every read, so changing the returned value does
                // not change these parameters.
                Transform localCoordinateSystem = Transform.Identity;
                localCoordinateSystem.BasisX = directionX;
                localCoordinateSystem.BasisZ = directionZ;
                // A zero Z means "not set", so the global Z axis stands in; a zero-length basis
                // could not define Y.
                if (localCoordinateSystem.BasisZ.IsZeroLength())
                   localCoordinateSystem.BasisZ = XYZ.BasisZ;
                // Y = Z × X completes a right-handed frame. Example: X=(1,0,0), Z=(0,0,1) gives
                // Y=(0,1,0). It is orthonormal only if X and Z are perpendicular unit vectors.
                localCoordinateSystem.BasisY = localCoordinateSystem.BasisZ.CrossProduct(localCoordinateSystem.BasisX);
                return localCoordinateSystem;
            }
        }

        /// <summary>
        /// Get the surface graph direction type representing the surface graph parameters.
        /// </summary>
        public SurfaceGraphDirectionType DirectionType
        {
            get { return directionType; }
            set { directionType = value; }
        }

        /// <summary>
        /// Get the unit's system representing the surface graph parameters.
        /// </summary>
        public UnitsSystem UnitsSystem
        {
            get { return unitsSystem; }
            set { unitsSystem = value; }
        }
    }
}
