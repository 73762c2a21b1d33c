using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using DynamoCoreExtensionsTeltaLia;
using Revit.GeometryConversion;

namespace DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers
{
    /// <summary>
    /// The analytical location of a linear family instance (column, beam): its driving curve or
    /// location line, lengthened by the instance's start and end extension parameters.
    /// </summary>
    internal abstract class LinearElementActualLocationHelper : ActualLocationHelper<FamilyInstance>
    {
        protected LinearElementActualLocationHelper(Revit.Elements.Element element) : base(element)
        {
        }

        /// <summary>The curve a swept family instance is driven along, or null.</summary>
        protected Autodesk.Revit.DB.Curve DrivingCurve => RVTElement != null && RVTElement.HasSweptProfile() ? RVTElement.GetSweptProfile().GetDrivingCurve() : null;

        protected abstract List<BuiltInParameter> getParametersToExtendStartIds();

        protected abstract List<BuiltInParameter> getParametersToExtendEndIds();

        protected Geometry byDrivingCurve(ref LocationError error, ref string exceptionMessage)
        {
            return extendStartEndIfApplied(DrivingCurve.ToProtoType(true), ref error, ref exceptionMessage);
        }

        /// <summary>
        /// A line is lengthened at each end by the sum of that end's extension parameters (a
        /// negative value shortens it); other curves are returned as they are.
        /// </summary>
        protected Geometry extendStartEndIfApplied(Autodesk.DesignScript.Geometry.Curve curve, ref LocationError error, ref string exceptionMessage)
        {
            if (curve == null)
            {
                throw new NotSupportedException("Element not supported.");
            }

            if (!(curve is Autodesk.DesignScript.Geometry.Line))
            {
                error = LocationError.NoError;
                return curve;
            }

            double start = Converter.FromRevit(sumOf(getParametersToExtendStartIds()));
            double end = Converter.FromRevit(sumOf(getParametersToExtendEndIds()));
            try
            {
                if (!MathComparisonUtils.IsAlmostZero(start))
                    curve = curve.ExtendStart(start);
                if (!MathComparisonUtils.IsAlmostZero(end))
                    curve = curve.ExtendEnd(end);
            }
            catch (ArgumentException e)
            {
                exceptionMessage = e.Message;
                throw new NotSupportedException("Element not supported.", e);
            }

            error = LocationError.NoError;
            return curve;
        }

        private double sumOf(List<BuiltInParameter> parameterIds)
        {
            return parameterIds.Select(id => RVTElement.get_Parameter(id)).Where(p => p != null && p.HasValue).Sum(p => p.AsDouble());
        }
    }
}
