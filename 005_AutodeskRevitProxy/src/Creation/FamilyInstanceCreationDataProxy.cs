using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Structure;
using System.Collections.Generic;

namespace Autodesk.Revit.Proxy.Creation
{
    // Managed wrapper for native class Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationData (FamilyInstanceCreationDataProxy.h)
    /// <summary>
    ///  Provides the data required to create a new family instance using one of the DB.Document methods.
    /// </summary>
    internal class FamilyInstanceCreationDataProxy
    {
        /// <summary>
        /// Each constructor fills only the fields its placement mode uses and leaves the rest at
        /// their defaults, so a null field here usually means "not used by this mode" rather than
        /// "missing".
        /// </summary>
        internal XYZProxy m_location;
        internal FamilySymbolProxy m_symbol;
        internal StructuralTypeProxy m_structuralType;
        internal CurveProxy m_curve;
        internal LevelProxy m_level;
        internal ElementProxy m_host;
        internal XYZProxy m_referenceDirection;
        internal FaceProxy m_face;
        internal IList<XYZProxy> m_adaptivePoints;
        /// <summary>
        /// Records which constructor built this object, from 1 (point only) up to 9 (adaptive
        /// points), so consumers can tell which set of fields is meaningful.
        /// </summary>
        internal int m_ctorIndex;
        private LineProxy m_axis;
        /// <summary>
        /// Zero unless set through RotateAngle, whose setter rejects NaN and infinities.
        /// </summary>
        private double m_rotateAngle;

        /// <summary>
        ///  Initializes a new instance of the Autodesk.Revit.DB.FamilyInstanceCreationData class for placing an adaptive component.
        /// </summary>
        /// <param name="symbol">The family symbol.</param>
        /// <param name="adaptivePoints">The adaptive points of the instance.</param>
        public FamilyInstanceCreationDataProxy(FamilySymbolProxy symbol, IList<XYZProxy> adaptivePoints)
        {
            m_location = null;
            m_symbol = symbol;
            m_structuralType = StructuralTypeProxy.NonStructural;
            m_curve = null;
            m_level = null;
            m_host = null;
            m_adaptivePoints = adaptivePoints;
            // The adaptive-point mode sets neither m_face nor m_referenceDirection, so they stay
            // null.
            m_ctorIndex = 9;
            m_axis = null;
            m_rotateAngle = 0.0;

            // Check for invalid input and throw an exception if necessary.
            if (symbol == null)
            {
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 135, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "symbol");
            }
            // Only a null list is rejected; an empty list, or one holding null points, passes this
            // check.
            if (m_adaptivePoints == null)
            {
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 137, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "adaptivePoints");
            }
        }

        // Managed wrapper constructor for FamilyInstanceCreationData
        /// <summary>
        ///  Initializes a new instance of the Autodesk.Revit.DB.FamilyInstanceCreationData class for placing a non-structural family instance on a face.
        /// </summary>
        /// <param name="face">The host face.</param>
        /// <param name="position">Position of the instance in the host, through which its vertical axis
        ///  should pass. Note that graphically it will show up on the opposite side of the host if the argument
        ///  Face.Direction and Line.Direction happen to point to the same side.</param>
        /// <param name="symbol">Family symbol to use.</param>
        /// <remarks>
        ///  This constructor will fail if the Reference of the input face is null.
        /// </remarks>
        public FamilyInstanceCreationDataProxy(FaceProxy face, LineProxy position, FamilySymbolProxy symbol)
        {
            m_location = null;
            m_symbol = symbol;
            m_structuralType = StructuralTypeProxy.NonStructural;
            m_curve = position;
            m_level = null;
            m_host = null;
            m_referenceDirection = null;
            m_face = face;
            // The line is kept in m_curve, so this mode is read through m_curve and m_face with no
            // m_location.
            m_ctorIndex = 8;
            m_axis = null;
            m_rotateAngle = 0.0;
            
            if (face == null)
            {
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 116, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "face");
            }
            if (position == null)
            {
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 118, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "position");
            }
            if (symbol == null)
            {
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 120, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "symbol");
            }
            // This is checked last, so with several bad arguments the caller gets the
            // null-argument error first; the message names the geometry option that supplies face
            // references.
            if (face.Reference == null)
            {
                throw new ArgumentExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 122, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "The Reference of the input face is null.  If the face was obtained from Element.Geometry, make sure to turn on the option 'ComputeReferences'.", "face");
            }
            // Keeps this wrapper reachable until every check above has run.
            System.GC.KeepAlive(this);
        }

        // Managed wrapper constructor for FamilyInstanceCreationData
        /// <summary>
        ///  Initializes a new instance of the Autodesk.Revit.DB.FamilyInstanceCreationData class for placing a non-structural family instance on a face, 
        ///  oriented towards a reference direction.
        /// </summary>
        /// <param name="face">The host face.</param>
        /// <param name="location">Location in the host, where the instance should be placed.</param>
        /// <param name="referenceDirection">This direction will determine the orientation of the family instance.</param>
        /// <param name="symbol">Family symbol to use.</param>
        /// <remarks>
        ///  This constructor will fail if the Reference of the input face is null.
        /// </remarks>
        public FamilyInstanceCreationDataProxy(FaceProxy face, XYZProxy location, XYZProxy referenceDirection, FamilySymbolProxy symbol)
        {
            m_location = location;
            m_symbol = symbol;
            m_structuralType = StructuralTypeProxy.NonStructural;
            m_curve = null;
            m_level = null;
            m_host = null;
            m_referenceDirection = referenceDirection;
            m_face = face;
            // Both the face and the reference direction are required here, unlike in the hosted
            // constructor that takes the same direction.
            m_ctorIndex = 7;
            m_axis = null;
            m_rotateAngle = 0.0;
 
            if (face == null)
            {
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 87, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "face");
            }
            if (location == null)
            {
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 89, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "location");
            }
            if (referenceDirection == null)
            {
                // The reported parameter name is "direction", not "referenceDirection".
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 91, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "direction");
            }
            if (symbol == null)
            {
                throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 93, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "symbol");
            }
            if (face.Reference == null)
            {
                throw new ArgumentExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 95, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::FamilyInstanceCreationDataProxy"), "The Reference of the input face is null.  If the face was obtained from Element.Geometry, make sure to turn on the option 'ComputeReferences'.", "face");
            }
            System.GC.KeepAlive(this);
        }

        // Managed wrapper constructor for FamilyInstanceCreationData
        /// <summary>
        ///  Initializes a new instance of the Autodesk.Revit.DB.FamilyInstanceCreationData class for placing a hosted family instance with a facing direction.
        /// </summary>
        /// <param name="location">The origin point (insertion point) of the family instance.</param>
        /// <param name="symbol">Family symbol to use for the new instance.</param>
        /// <param name="referenceDirection">Initial orientation of the instance facing direction.</param>
        /// <param name="host">The element which is used to host the new instance.</param>
        /// <param name="structuralType">Usage of the new instance (structural or non-structural,
        ///  and type of element)</param>
        public FamilyInstanceCreationDataProxy(XYZProxy location, FamilySymbolProxy symbol, XYZProxy referenceDirection, ElementProxy host, StructuralTypeProxy structuralType)
        {
            // The constructors from here on check nothing, so null arguments are stored as given
            // and only fail later, when the data is used.
            m_location = location;
            m_symbol = symbol;
            m_structuralType = structuralType;
            m_host = host;
            m_referenceDirection = referenceDirection;
            // Differs from constructor 4 only in also carrying the facing direction.
            m_ctorIndex = 6;
            m_rotateAngle = 0.0;
        }

        // Managed wrapper constructor for FamilyInstanceCreationData
        /// <summary>
        ///  Initializes a new instance of the Autodesk.Revit.DB.FamilyInstanceCreationData class for placing a hosted family instance that requires the level information.
        /// </summary>
        /// <param name="location">The origin point (insertion point) of the object.</param>
        /// <param name="symbol">The object's family symbol (type).</param>
        /// <param name="host">The element which is a host.</param>
        /// <param name="level">The object's level.</param>
        /// <param name="structuralType">Usage of the new instance (structural or non-structural,
        ///  and type of element)</param>
        public FamilyInstanceCreationDataProxy(XYZProxy location, FamilySymbolProxy symbol, ElementProxy host, LevelProxy level, StructuralTypeProxy structuralType)
        {
            m_location = location;
            m_symbol = symbol;
            m_structuralType = structuralType;
            m_level = level;
            m_host = host;
            // Host and level are both kept; constructor 4 has a host only and constructor 3 a
            // level only.
            m_ctorIndex = 5;
            m_rotateAngle = 0.0;
        }

        // Managed wrapper constructor for FamilyInstanceCreationData
        /// <summary>
        /// Initializes a new instance of the Autodesk.Revit.DB.FamilyInstanceCreationData class for placing a family instance on a host element.
        /// </summary>
        /// <param name="location">The origin point (insertion point) of the family instance.</param>
        /// <param name="symbol">Family symbol to use for the new instance.</param>
        /// <param name="host">The element which is a host.</param>
        /// <param name="structuralType">Usage of the new instance (structural or non-structural,
        ///  and type of element)</param>
        public FamilyInstanceCreationDataProxy(XYZProxy location, FamilySymbolProxy symbol, ElementProxy host, StructuralTypeProxy structuralType)
        {
            m_location = location;
            m_symbol = symbol;
            m_structuralType = structuralType;
            m_host = host;
            m_ctorIndex = 4;
            m_rotateAngle = 0.0;
        }

        // Managed wrapper constructor for FamilyInstanceCreationData
        /// <summary>
        ///  Initializes a new instance of the Autodesk.Revit.DB.FamilyInstanceCreationData class for placing a family instance that requires the level information.
        /// </summary>
        /// <param name="location">The origin point (insertion point) of the object.</param>
        /// <param name="symbol">The object's family symbol (type).</param>
        /// <param name="level">The object's level.</param>
        /// <param name="structuralType">Usage of the new instance (structural or non-structural,
        ///  and type of element)</param>
        public FamilyInstanceCreationDataProxy(XYZProxy location, FamilySymbolProxy symbol, LevelProxy level, StructuralTypeProxy structuralType)
        {
            m_location = location;
            m_symbol = symbol;
            m_structuralType = structuralType;
            m_level = level;
            m_ctorIndex = 3;
            m_rotateAngle = 0.0;
        }

        // Managed wrapper constructor for FamilyInstanceCreationData
        /// <summary>
        /// Initializes a new instance of the Autodesk.Revit.DB.FamilyInstanceCreationData class for placing a family instance
        /// that has a curve-based location.
        /// </summary>
        /// <param name="curve">The placement curve of the instance.</param>
        /// <param name="symbol">Family symbol to use for the new instance.</param>
        /// <param name="level">Level to place the instance on.</param>
        /// <param name="structuralType">Usage of the new instance (structural or non-structural,
        ///  and type of element)</param>
        public FamilyInstanceCreationDataProxy(CurveProxy curve, FamilySymbolProxy symbol, LevelProxy level, StructuralTypeProxy structuralType)
        {
            // The curve replaces the point location in this mode, so m_location stays null.
            m_symbol = symbol;
            m_structuralType = structuralType;
            m_curve = curve;
            m_level = level;
            m_ctorIndex = 2;
            m_rotateAngle = 0.0;
        }

        // Managed wrapper constructor for FamilyInstanceCreationData
        /// <summary>
        /// Initializes a new instance of the Autodesk.Revit.DB.FamilyInstanceCreationData class for placing a family instance at a point.
        /// </summary>
        /// <param name="location">The origin point (insertion point) of the family instance.</param>
        /// <param name="symbol">Family symbol to use for the new instance.</param>
        /// <param name="structuralType">Usage of the new instance (structural or non-structural,
        ///  and type of element)</param>
        public FamilyInstanceCreationDataProxy(XYZProxy location, FamilySymbolProxy symbol, StructuralTypeProxy structuralType)
        {
            m_location = location;
            m_symbol = symbol;
            m_structuralType = structuralType;
            m_ctorIndex = 1;
            m_rotateAngle = 0.0;
        }

        // Managed wrapper public property Autodesk.Revit.Creation.FamilyInstanceCreationData.Axis
        public LineProxy Axis
        {
            get
            {
                // Null unless a caller sets it; no constructor assigns an axis.
                return m_axis;
            }
            set
            {
                // Any line, null included, is accepted unchecked.
                m_axis = value;
            }
        }

        // Managed wrapper public property Autodesk.Revit.Creation.FamilyInstanceCreationData.RotateAngle
        public double RotateAngle
        {
            get
            {
                return m_rotateAngle;
            }
            set
            {
                // _finite returns zero for NaN and for positive or negative infinity, so only
                // finite angles are stored; the value is not otherwise bounded or normalized.
                if (Module1._finite(value) == 0)
                {
                    throw new ArgumentExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Family\\FamilyDBAPI\\Source\\APIFamilyInstanceCreationDataProxy.cpp", 152, "Autodesk::Revit::Proxy::Creation::FamilyInstanceCreationDataProxy::RotateAngle::set"), "Value is not a finite number.", "value");
                }
                m_rotateAngle = value;
            }
        }
    }
}
