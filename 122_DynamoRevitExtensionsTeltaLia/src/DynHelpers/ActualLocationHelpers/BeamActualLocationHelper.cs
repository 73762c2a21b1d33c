/*
 * Locates a beam: a swept instance's driving curve first, else its location curve, each passed to
 * the base class, which lengthens a line by the START_EXTENSION and END_EXTENSION values.
 */
using System;
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;

namespace DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers
{
    /// <summary>
    /// The analytical location of a beam or brace: its driving curve, or its location curve
    /// lengthened by the start and end extensions.
    /// </summary>
    internal sealed class BeamActualLocationHelper : LinearElementActualLocationHelper
    {
        internal BeamActualLocationHelper(Revit.Elements.Element element) : base(element)
        {
        }

        public override Geometry GetActualLocation(out LocationError error, out string exceptionMessage)
        {
            // The error stays not supported unless the base returns a curve and sets NoError; the
            // message stays empty unless extending fails.
            error = LocationError.BeamGeometryNotSupported;
            exceptionMessage = "";
            if (DrivingCurve != null)
                return byDrivingCurve(ref error, ref exceptionMessage);
            if (RVTElement?.Location is LocationCurve)
                return extendStartEndIfApplied(Element.GetLocation() as Autodesk.DesignScript.Geometry.Curve, ref error, ref exceptionMessage);
            // Neither a driving curve nor a location curve: the case HasActualLocation reports as
            // false.
            throw new NotSupportedException("Element not supported.");
        }

        public override bool HasActualLocation()
        {
            // Must stay in step with the branches of GetActualLocation, which callers can check
            // first to avoid the throw.
            return DrivingCurve != null || RVTElement?.Location is LocationCurve;
        }

        protected override List<BuiltInParameter> getParametersToExtendStartIds()
        {
            // One parameter per end; its value in feet is summed and converted to metres before
            // extending.
            return new List<BuiltInParameter> { BuiltInParameter.START_EXTENSION };
        }

        protected override List<BuiltInParameter> getParametersToExtendEndIds()
        {
            return new List<BuiltInParameter> { BuiltInParameter.END_EXTENSION };
        }
    }
}
