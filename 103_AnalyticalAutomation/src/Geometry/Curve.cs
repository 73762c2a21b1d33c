/*
 * Checks whether a Dynamo curve can be used as the geometry of a Revit analytical member, and
 * reports a yes/no answer together with a message. The public node rejects null input and hands
 * the curve to the internal check. That check runs three tests in a fixed order: whether the curve
 * is closed, whether it converts to a Revit curve, and what Revit's AnalyticalMember.IsValidCurve
 * says about it. The outcome is wrapped in a status object whose Message maps each failure kind to
 * a resource string.
 */
using System;
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Dynamo.Graph.Nodes;
using Autodesk.DesignScript.Runtime;
using Revit.GeometryConversion;
using Autodesk.Revit.DB.Structure;
using revitDB = Autodesk.Revit.DB; // alias for Autodesk.Revit.DB
using Revit.GeometryReferences;
using Reference = Autodesk.Revit.DB.Reference;
using Transaction = Autodesk.Revit.DB.Transaction;
using DynamoCoreExtensionsTeltaLia.SuppsDynCore.Geometry;
using DynamoCoreExtensionsTeltaLia.SuppsDynCore;
using AnalyticalAutomation.Properties;


namespace AnalyticalAutomation.Geometry
{
    public static class Curve
    {

        /// <summary>
        /// The dictionary keys must match the names in MultiReturn so that Dynamo routes each value
        /// to the right output port.
        /// </summary>
        [NodeCategoryAttribute(NodeCategories.Query)]
        [MultiReturn("bool", "exceptionMessage")]
        public static Dictionary<string, object> IsValidForAnalyticalMember(this Autodesk.DesignScript.Geometry.Curve curve)
        {
            if (curve == null) throw new ArgumentNullException(nameof(curve));
            // The internal check sets status on every path, so Message can be read directly; for a
            // valid curve it is the empty string.
            bool ismemeberValid = IsValidForAnalyticalMemberWithStatus(curve, out CurveValidForAnalyticalMemberStatus status);
            return new Dictionary<string, object>
            {
                {"bool", ismemeberValid },
                {"exceptionMessage",status.Message }
            };
        }

        internal static bool IsValidForAnalyticalMemberWithStatus(this Autodesk.DesignScript.Geometry.Curve curve, out CurveValidForAnalyticalMemberStatus status)
        {
            // Closed curves are rejected before any conversion is tried, so they always report
            // CurveClosed and never NotValidForRevit.
            if (curve.IsClosed)
            {
                status = new CurveValidForAnalyticalMemberStatus(CurveValidForAnalyticalMemberStatusEnum.CurveClosed);
                return false;
            }
            // A failed conversion is not rethrown. Its message is stored in
            // RevitShared.CurrentException, and the node reports NotValidForRevit instead.
            try
            {
                curve.ToRevitType();
            }
            catch (Exception e)
            {
                RevitShared.CurrentException = e.Message;
               
                status = new CurveValidForAnalyticalMemberStatus(CurveValidForAnalyticalMemberStatusEnum.NotValidForRevit);
                return false;
            }
            // A curve can convert without error and still be refused by Revit. This case reports
            // the same status as a failed conversion.
            if (!AnalyticalMember.IsValidCurve(curve.ToRevitType()))
            {
                status = new CurveValidForAnalyticalMemberStatus(CurveValidForAnalyticalMemberStatusEnum.NotValidForRevit);
                return false;
            }

            status = new CurveValidForAnalyticalMemberStatus(CurveValidForAnalyticalMemberStatusEnum.Valid);
            return true;
        }

        /// <summary>
        /// Because of the order of checks, a closed curve that Revit would also refuse reports only
        /// CurveClosed.
        /// </summary>
        internal enum CurveValidForAnalyticalMemberStatusEnum
        {
            Valid,
            CurveClosed,
            NotValidForRevit
        }

        internal class CurveValidForAnalyticalMemberStatus
        {
            internal CurveValidForAnalyticalMemberStatus(CurveValidForAnalyticalMemberStatusEnum status)
            {
                Status = status;
            }
            internal CurveValidForAnalyticalMemberStatusEnum Status { get; }
            internal string Message
            {
                get
                {
                    // Valid has no case here, so it falls through to the empty string.
                    switch (Status)
                    {
                        case CurveValidForAnalyticalMemberStatusEnum.CurveClosed:
                            return Resources.R120;
                        case CurveValidForAnalyticalMemberStatusEnum.NotValidForRevit:
                            return Resources.R121;
                    }
                    return "";
                }
            }
        }
    }
}
