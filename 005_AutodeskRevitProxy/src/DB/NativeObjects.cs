using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.Proxy.DB
{
    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::SweepProfile (APISweepProfileProxy.h)
    /// <summary>
    ///  A base class to accept the sweep profile. The instance is never created.
    /// </summary>
    internal class SweepProfileProxy : APIObjectProxy
    {
        // Managed wrapper constructor for SweepProfile
        internal unsafe SweepProfileProxy() : base(0)
        {
        }
    }

    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::CurveLoopsProfile (APISweepProfileProxy.h)
    /// <summary>
    ///  Contains the sweep profile of one or more closed, non-intersecting curve loops.
    /// </summary>
    /// <remarks>
    ///  If two or more curve loops exist, they may be nested but not overlapping.<br />
    ///  In particular this class will be used to specify a polygon with a hole or a donut.
    ///  Each curve loop must contain unique curves.
    /// </remarks>
    internal class CurveLoopsProfileProxy : SweepProfileProxy
    {  
        // Reference to a CurveArray object from Proxy used for this Profile.
        private Autodesk.Revit.Proxy.DB.CurveArrArrayProxy m_profile;

        // Managed wrapper constructor for CurveLoopsProfile
        internal CurveLoopsProfileProxy(Autodesk.Revit.Proxy.DB.CurveArrArrayProxy curveLoops)
        {
            // Unlike the Profile setter, the constructor stores loops as given, without the
            // helical-curve check.
            m_profile = curveLoops;
        }

        // Managed wrapper public property Autodesk.Revit.DB.CurveLoopsProfile.Profile
        public Autodesk.Revit.Proxy.DB.CurveArrArrayProxy Profile
        {
            get
            {
                return m_profile;
            }
            set
            {
            	// Check to see if there are any Helical Curves; if so, throw an exception.
				if (global::GeomUtilAPIUtility.hasNoHelicalCurves(value) == false)
				{
					// The reported parameter name is "curveLoops", matching the constructor
					// argument rather than the property.
					throw new Autodesk.Revit.Proxy.Exceptions.ArgumentExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APISweepProfileProxy.cpp", 42, "Autodesk::Revit::Proxy::DB::CurveLoopsProfileProxy::Profile::set"), "The input curveArray contains at least one helical curve and is not supported for this operation.", "curveLoops");
				}
                m_profile = value;
            }
        }
    }

    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::FamilySymbolProfile (APISweepProfileProxy.h)
    /// <summary>
    ///  Contains the sweep profile in terms of a loadable profile family symbol.
    /// </summary>
    internal class FamilySymbolProfileProxy : SweepProfileProxy
    {  
        // Reference to the Profile Family Symbol Proxy object used for the Profile.
        private FamilySymbolProxy m_profile;

        // X offset.
        private double m_xOffset;

        // Y offset.
        private double m_yOffset;

        // Angle at the input profile family.
        private double m_angle;

        // True if the geometry of the input profile family is flipped.
        private bool m_isFlipped;

        // Managed wrapper constructor for FamilySymbolProfile
        internal FamilySymbolProfileProxy(FamilySymbolProxy familySymbol, double xOffset, double yOffset, double angle, bool isFlipped)
        {
            // The constructor skips the null and category checks that the Profile setter applies.
            m_profile = familySymbol;
            m_xOffset = xOffset;
            m_yOffset = yOffset;
            m_angle = angle;
            m_isFlipped = isFlipped;
        }

        // Managed wrapper public property Autodesk.Revit.DB.FamilySymbolProfile.Profile
        /// <summary>
        ///  Loadable family symbol to be used as the sweep profile.
        /// </summary>
        public FamilySymbolProxy Profile
        {
            get
            {
                return m_profile;
            }
            set
            {
                if (value == null)
                {
                    throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APISweepProfileProxy.cpp", 71, "Autodesk::Revit::Proxy::DB::FamilySymbolProfileProxy::Profile::set"), "familySymbol");
                }
                
				// The symbol's family must belong to the profile families category.
				if (value.Family.FamilyCategory.Id.Value != -2003000)
				{
					throw new Autodesk.Revit.Proxy.Exceptions.ArgumentExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APISweepProfileProxy.cpp", 73, "Autodesk::Revit::Proxy::DB::FamilySymbolProfileProxy::Profile::set"), "The category is not BuiltInCategory::OST_ProfileFamilies", "familySymbol");
				}
				m_profile = value;
            }
        }

        // Managed wrapper public property Autodesk.Revit.DB.FamilySymbolProfile.XOffset
        /// <summary>
        ///  X offset.
        /// </summary>
        public double XOffset
        {
            get
            {
                return m_xOffset;
            }
            set
            {
                // Offsets and the angle are stored as given; no finiteness or range check is
                // applied, unlike RotateAngle.
                m_xOffset = value;
            }
        }

        // Managed wrapper public property Autodesk.Revit.DB.FamilySymbolProfile.YOffset
        /// <summary>
        ///  Y offset.
        /// </summary>
        public double YOffset
        {
            get
            {
                return m_yOffset;
            }
            set
            {
                m_yOffset = value;
            }
        }

        // Managed wrapper public property Autodesk.Revit.DB.FamilySymbolProfile.Angle
        /// <summary>
        ///  The angle of rotation.
        /// </summary>
        public double Angle
        {
            get
            {
                return m_angle;
            }
            set
            {
                m_angle = value;
            }
        }

        // Managed wrapper public property Autodesk.Revit.DB.FamilySymbolProfile.IsFlipped
        public bool IsFlipped
        {
            get
            {
                return m_isFlipped;
            }
            set
            {
                m_isFlipped = value;
            }
        }
    }
}
