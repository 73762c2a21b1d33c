/*
 * Answers where a Dynamo Revit element's actual location lies, and whether that location can drive
 * an analytical member or an analytical panel. GetActualLocation and hasActualLocation share one
 * dispatch on the element's built-in category and Dynamo wrapper type. That dispatch hands the
 * work to the matching SuppsDynRvt helper for framing, columns, floors, foundations and walls. The
 * public query nodes return dictionaries keyed "bool" and "exceptionMessage", and when a check
 * fails they call GetActualLocation again only to capture its exception text. The two WithStatus
 * methods run the category, presence and geometry checks in that order, and record the failing
 * stage in a status object whose Message turns it into resource text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.DesignScript.Runtime;
using Autodesk.Revit.DB;
using Dynamo.Graph.Nodes;
using DynamoRevitExtensionsTeltaLia.DynElementsSuppsDynRvt;
using DynamoRevitExtensionsTeltaLia.DynHelpers;
using ActualLocationHelpers = DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers;
using DynamoElement = Revit.Elements.Element;

namespace AnalyticalAutomation.RevitElements
{
    /// <summary>
    /// Represents Revit element.
    /// <br> </br>
    /// Provides nodes for Actual Location geometry manipulation for linear-based and planar-based framing elements.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1649:File name must match first type name", Justification = "Browser will understand this way")]
    public static partial class Element
    {
        /// <summary>
        /// Returns a member's curve or surface's actual location.
        /// <br> </br>
        /// In general, a member's curve is controlled by its parameters.
        /// By default, a member's actual location is equal to its curve.
        /// Thus, any changes to actual location are reflected by a new curve and vice versa.
        /// <br> </br>
        /// In some cases, a member's curve no longer reflects its actual location.
        /// For example, when modifying a member of type Curved Brace or Column Upper End,
        /// you can add a sub-curve. The two-segment (broken) curve above no longer matches the actual location.
        /// <br> </br>
        /// Available only for structural framing, structural columns, floors, structural foundations and walls.
        /// <para>Args:</para>
        /// <para>    element: Dynamo Revit or Analytical Automation element with linear or planar geometry.</para>
        /// </summary>
        public static Autodesk.DesignScript.Geometry.Geometry GetActualLocation(this Revit.Elements.Element element, out ActualLocationHelpers.LocationError error, out string exceptionMessage)
        {
            // Both out values are reset before any check, so every normal return hands back
            // defined values unless a helper below overwrites them through its ref parameters.
            error = ActualLocationHelpers.LocationError.None;
            exceptionMessage = "";

            if (element == null)
                throw new ArgumentNullException(nameof(element));

            // In-place models are rejected before the category is read, whatever their category;
            // hasActualLocation answers false for the same case.
            if (element.SuppsDynRvt().IsInPlaceModel())
            {
                throw new ArgumentException($"{Properties.Resources.R129}");
            }
            // The switch keys on the Revit category, not on the wrapper type, so each case also
            // checks the wrapper class and throws the same resource message when it does not
            // match. For example, a wall-category element that is not wrapped as
            // Revit.Elements.Wall throws instead of returning geometry.
            var builtInCategory = (BuiltInCategory)element.InternalElement.Category.BuiltInCategory;
            switch (builtInCategory)
            {
                case BuiltInCategory.OST_StructuralFraming:
                    if (element is Revit.Elements.StructuralFraming)
                    {
                        var structFramingRvt = element as Revit.Elements.StructuralFraming;
                        // Beams go through the beam helper; columns below use the same
                        // StructuralFraming wrapper but the column helper.
                        return structFramingRvt.SuppsDynRvtBeam().GetActualLocation(ref error, ref exceptionMessage);
                    }                       
                    else
                    {
                        throw new ArgumentException($"{Properties.Resources.R130}");
                    }
                // Columns must also arrive as Revit.Elements.StructuralFraming; any other wrapper
                // throws.
                case BuiltInCategory.OST_StructuralColumns:
                    if (element is Revit.Elements.StructuralFraming)
                    {
                        var structFramingRvt = element as Revit.Elements.StructuralFraming;
                        return structFramingRvt.SuppsDynRvtColumn().GetActualLocation(ref error, ref exceptionMessage);
                    }
                    else
                    {
                        throw new ArgumentException($"{Properties.Resources.R130}");
                    }
                // Floors and structural foundations share one branch, and both require the Floor
                // wrapper.
                case BuiltInCategory.OST_Floors:
                case BuiltInCategory.OST_StructuralFoundation:
                    if (element is Revit.Elements.Floor)
                    {
                        var floorRvt = element as Revit.Elements.Floor;
                        return floorRvt.SuppsDynRvt().GetActualLocation(ref error, ref exceptionMessage);
                    }
                    else
                    {
                        throw new ArgumentException($"{Properties.Resources.R130}");
                    }
                case BuiltInCategory.OST_Walls:
                    if (element is Revit.Elements.Wall)
                    {
                        var wallRvt = element as Revit.Elements.Wall;
                        return wallRvt.SuppsDynRvt().GetActualLocation(ref error, ref exceptionMessage);
                    }
                    else
                    {
                        throw new ArgumentException($"{Properties.Resources.R130}");
                    }
                // Any other category throws; IsValidForAnalyticalMember and
                // IsValidForAnalyticalPanel filter categories before they reach this method.
                default:
                    throw new ArgumentException($"{Properties.Resources.R130}");
            }
        }

        /// <summary>
        /// Mirrors the dispatch of GetActualLocation but throws only for null. In-place models,
        /// unmatched wrapper types and other categories all yield false, and supported elements
        /// defer to their helper's HasActualLocation. Callers use it as the yes/no answer, and use
        /// GetActualLocation only for geometry or for the failure text.
        /// </summary>
        internal static bool hasActualLocation(this Revit.Elements.Element element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));

            if (element.SuppsDynRvt().IsInPlaceModel())
            {
                 return false;
            }
            var builtInCategory = (BuiltInCategory)element.InternalElement.Category.BuiltInCategory;
            switch (builtInCategory)
            {
                case BuiltInCategory.OST_StructuralFraming:
                    if (element is Revit.Elements.StructuralFraming)
                    {
                        var structFramingRvt = element as Revit.Elements.StructuralFraming;
                        return structFramingRvt.SuppsDynRvtBeam().HasActualLocation();
                    }
                    else
                    {
                        return false;
                    }
                case BuiltInCategory.OST_StructuralColumns:
                    if (element is Revit.Elements.StructuralFraming)
                    {
                        var structFramingRvt = element as Revit.Elements.StructuralFraming;
                        return structFramingRvt.SuppsDynRvtColumn().HasActualLocation();
                    }
                    else
                    {
                        return false;
                    }
                case BuiltInCategory.OST_Floors:
                case BuiltInCategory.OST_StructuralFoundation:
                    if (element is Revit.Elements.Floor)
                    {
                        var floorRvt = element as Revit.Elements.Floor;
                        return floorRvt.SuppsDynRvt().HasActualLocation();
                    }
                    else
                    {
                        return false;
                    }
                case BuiltInCategory.OST_Walls:
                    if (element is Revit.Elements.Wall)
                    {
                        var wallRvt = element as Revit.Elements.Wall;
                        return wallRvt.SuppsDynRvt().HasActualLocation();
                    }
                    else
                    {
                        return false;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines whether Revit element has valid actual location.
        /// <br> </br>
        /// Structural framing, structural column, floor, structural foundation and wall elements get the result of their actual location check.
        /// In-place models and elements of other categories get false.
        /// <br> </br>
        /// When the element has no actual location, exceptionMessage holds the reason.
        /// <para>Args:</para>
        /// <para>    element: Dynamo Revit or Analytical Automation element.</para>
        /// </summary>
        [MultiReturn(new[] { "bool", "exceptionMessage" })]
        [NodeCategory("Query")]
        public static Dictionary<string, object> HasActualLocation(this Revit.Elements.Element element)
        {
            // The flag comes from the non-throwing check, and the message is gathered only when
            // that check fails.
            var hasActualLocation = element.hasActualLocation();
            var exceptionMessage = string.Empty;

            if (!hasActualLocation)
            {
                // GetActualLocation is called here only for its exception: its geometry and out
                // values are discarded. If it returns without throwing, the message stays empty
                // while the flag is still false.
                try
                {
                    var temp = ActualLocationHelpers.LocationError.None;
                    var tempExceptionMessage = string.Empty;
                    GetActualLocation(element, out temp, out tempExceptionMessage);
                }
                catch (Exception e)
                {
                    exceptionMessage = e.Message;
                }
            }

            // The keys match the MultiReturn names, so Dynamo exposes them as the node's two
            // outputs.
            return 
                new Dictionary<string, object>
                {
                    {"bool", hasActualLocation},
                    {"exceptionMessage", exceptionMessage}
                };
        }

        /// <summary>
        /// Determines whether Revit element of category Framing is valid for creating Analytical Member associated element.
        /// <para>Args:</para>
        /// <para>    element: Dynamo Revit or Analytical Automation element with linear geometry.</para>
        /// </summary>
        [MultiReturn(new[] { "bool", "exceptionMessage" })]
        [NodeCategory("Query")]
        public static Dictionary<string, object> IsValidForAnalyticalMember(this Revit.Elements.Element element)
        {
            // The node throws on null, whereas HasActualLocationValidForAnalyticalMemberWithStatus
            // answers false for a null element.
            if (element == null)
                throw new ArgumentNullException("element");

            // The check always assigns status, so its Message can be read even when result is
            // false; for a Valid status the text is empty.
            var result = element.HasActualLocationValidForAnalyticalMemberWithStatus(out ElementValidForAnalyticalMemberStatus status);

            return new Dictionary<string, object>
            {
                { "bool", result },
                { "exceptionMessage", status.Message }
            };
        }

        /// <summary>
        /// Pairs a check outcome with optional detail text; Message is rebuilt on each read rather
        /// than stored.
        /// </summary>
        internal class ElementValidForAnalyticalMemberStatus
        {
            public ElementValidForAnalyticalMemberStatusEnum Status { get; }
            /// <summary>
            /// Maps each failure status to its resource text and leaves Valid as an empty string,
            /// then appends the detail on a new line when one was given. Example:
            /// ActualLocationNotValid with detail "d" yields the R133 text, a newline and "d"; with
            /// no detail only the resource text is returned.
            /// </summary>
            public string Message
            {
                get
                {
                    var result = string.Empty;

                    if (Status == ElementValidForAnalyticalMemberStatusEnum.ElementCategoryNotValid)
                        result = $"{Properties.Resources.R131}";
                    else if (Status == ElementValidForAnalyticalMemberStatusEnum.ElementHasNoActualLocation)
                        result = $"{Properties.Resources.R132}";
                    else if (Status == ElementValidForAnalyticalMemberStatusEnum.ActualLocationNotValid)
                        result = $"{Properties.Resources.R133}";

                    if (AdditionalMessage != null)
                        result = $"{result}\n" + AdditionalMessage;

                    return result;
                }
            }
            public string AdditionalMessage { get; } = string.Empty;

            internal ElementValidForAnalyticalMemberStatus(
                ElementValidForAnalyticalMemberStatusEnum status,
                string additionalMessage = null)
            {
                this.Status = status;

                this.AdditionalMessage = additionalMessage;
            }
        }

        /// <summary>
        /// Each value names the stage of HasActualLocationValidForAnalyticalMemberWithStatus at
        /// which the check stopped; Valid means all stages passed.
        /// </summary>
        internal enum ElementValidForAnalyticalMemberStatusEnum
        {
            Valid,
            ElementCategoryNotValid,
            ElementHasNoActualLocation,
            ActualLocationNotValid
        }

        /// <summary>
        /// Checks if element has actual location, and that geometry is valid for Analytical Member
        /// </summary>
        /// <param name="element"></param>
        /// <param name="status">Status of the check</param>
        /// <returns>True if actual is valid for Analytical Member, False otherwise</returns>
        internal static bool HasActualLocationValidForAnalyticalMemberWithStatus(
            this DynamoElement element,
            out ElementValidForAnalyticalMemberStatus status)
        {
            // Starts with the no-actual-location status, so the early null return still leaves
            // status assigned.
            status = new ElementValidForAnalyticalMemberStatus(
                ElementValidForAnalyticalMemberStatusEnum.ElementHasNoActualLocation);

            if (element == null)
                return false;

            var builtInCategory = ((BuiltInCategory)element.InternalElement.Category.BuiltInCategory);

            // Only the beam and column categories can back an analytical member; floors and walls
            // are reported as a category failure before any geometry work.
            if (builtInCategory != BuiltInCategory.OST_StructuralFraming &&
                builtInCategory != BuiltInCategory.OST_StructuralColumns)
            {
                status = new ElementValidForAnalyticalMemberStatus(
                    ElementValidForAnalyticalMemberStatusEnum.ElementCategoryNotValid);

                return false;
            }

            ActualLocationHelpers.LocationError temp 
                = ActualLocationHelpers.LocationError.None;
            var tempExceptionMessage = string.Empty;

            string exceptionMessage = null;

            // When there is no actual location, GetActualLocation runs only to harvest its
            // exception text for the status detail; a call that does not throw leaves the detail
            // null.
            if (!element.hasActualLocation())
            {
                try
                {
                    GetActualLocation(element, out temp, out tempExceptionMessage);
                }
                catch (Exception e)
                {
                    exceptionMessage = e.Message;
                }

                status = new ElementValidForAnalyticalMemberStatus(
                    ElementValidForAnalyticalMemberStatusEnum.ElementHasNoActualLocation,
                    exceptionMessage);

                return false;
            }

            // The actual location is computed again here. The as-cast yields null when the
            // geometry is not a Curve, and the curve check then decides the outcome, with its own
            // status message becoming the detail text.
            try
            {
                if (!AnalyticalAutomation.Geometry.Curve.IsValidForAnalyticalMemberWithStatus(
                    GetActualLocation(element, out temp, out tempExceptionMessage) as Autodesk.DesignScript.Geometry.Curve,
                    out AnalyticalAutomation.Geometry.Curve.CurveValidForAnalyticalMemberStatus curveValidStatus))
                {
                    status = new ElementValidForAnalyticalMemberStatus(
                        ElementValidForAnalyticalMemberStatusEnum.ActualLocationNotValid, curveValidStatus.Message);

                    return false;
                }
            }
            catch (Exception e)
            {
                // An exception from either the location call or the curve check is reported as an
                // invalid actual location, with the exception text as detail.
                exceptionMessage = e.Message;

                status = new ElementValidForAnalyticalMemberStatus(
                       ElementValidForAnalyticalMemberStatusEnum.ActualLocationNotValid, exceptionMessage);

                return false;
            }

            status = new ElementValidForAnalyticalMemberStatus(ElementValidForAnalyticalMemberStatusEnum.Valid);

            return true;
        }

        /// <summary>
        /// Determines whether Revit element is valid for being Analytical Panel associated element.
        /// <br> </br>
        /// Element validation is implemented only for walls and floors.
        /// <para>Args:</para>
        /// <para>    element: Dynamo Revit or Analytical Automation element with planar geometry.</para>
        /// <para>    checkOpenings (optional): True if analytical panel openings should be checked for validity (as well) to include them in the creation of the associated element, or false otherwise.</para>
        /// </summary>
        [MultiReturn(new[] { "bool", "exceptionMessage" })]
        [NodeCategory("Query")]
        public static Dictionary<string, object> IsValidForAnalyticalPanel(this Revit.Elements.Element element, 
            bool checkOpenings = true)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            // checkOpenings is passed through to the per-surface check, and status is always
            // assigned, so Message can be read whatever the result.
            var result = element.HasActualLocationValidForAnalyticalPanelWithStatus(checkOpenings, out ElementValidForAnalyticalPanelStatus status);

            return new Dictionary<string, object>
            {
                { "bool", result },
                { "exceptionMessage", status.Message }
            };
        }

        /// <summary>
        /// Same shape as the member status class, but it maps to the panel resource texts.
        /// </summary>
        internal class ElementValidForAnalyticalPanelStatus
        {
            public ElementValidForAnalyticalPanelStatusEnum Status { get; }
            public string Message 
            {
                get
                {
                    var result = "";

                    if (Status == ElementValidForAnalyticalPanelStatusEnum.ElementCategoryNotValid)
                        result = $"{Properties.Resources.R134}";
                    else if (Status == ElementValidForAnalyticalPanelStatusEnum.ElementHasNoActualLocation)
                        result = $"{Properties.Resources.R135}";
                    else if (Status == ElementValidForAnalyticalPanelStatusEnum.ActualLocationNotValid)
                        result = $"{Properties.Resources.R136}";

                    if (AdditionalMessage != null)
                        result = $"{result}\n" + AdditionalMessage;

                    return result;
                }
            }
            public string AdditionalMessage { get; } = string.Empty;

            internal ElementValidForAnalyticalPanelStatus(
                ElementValidForAnalyticalPanelStatusEnum status,
                string additionalMessage = null)
            {
                this.Status = status;

                this.AdditionalMessage = additionalMessage;
            }
        }

        internal enum ElementValidForAnalyticalPanelStatusEnum
        {
            Valid,
            ElementCategoryNotValid,
            ElementHasNoActualLocation,
            ActualLocationNotValid
        }

        /// <summary>
        /// Checks if element has actual location, and that geometry is valid for Analytical Panel
        /// </summary>
        /// <param name="element"></param>
        /// <param name="status">Status of the check</param>
        /// <returns>True if actual is valid for Analytical Panel, False otherwise</returns>
        internal static bool HasActualLocationValidForAnalyticalPanelWithStatus(
            this DynamoElement element,
            bool checkOpeningsValidity,
            out ElementValidForAnalyticalPanelStatus status)
        {
            // Only floors and walls qualify. Structural foundations are reported as a category
            // failure here, even though GetActualLocation handles them.
            var builtInCategory = ((BuiltInCategory)element.InternalElement.Category.BuiltInCategory);
            if (builtInCategory != BuiltInCategory.OST_Floors &&
                builtInCategory != BuiltInCategory.OST_Walls)
            {
                status = new ElementValidForAnalyticalPanelStatus(
                    ElementValidForAnalyticalPanelStatusEnum.ElementCategoryNotValid);

                return false;
            }

            ActualLocationHelpers.LocationError temp 
                = ActualLocationHelpers.LocationError.None;

            string exceptionMessage = string.Empty;

            // The location is computed before the presence check so that, when the element has
            // none, the exception text caught below is available as the status detail.
            Autodesk.DesignScript.Geometry.Surface actualLocation = null;
            try
            {
                actualLocation = GetActualLocation(element, out temp, out exceptionMessage) as Autodesk.DesignScript.Geometry.Surface;

            }
            catch (Exception e)
            {
                exceptionMessage = e.Message;
            }

            // Presence is decided by hasActualLocation, not by whether the call above succeeded.
            if (!element.hasActualLocation())
            {
                status = new ElementValidForAnalyticalPanelStatus(
                    ElementValidForAnalyticalPanelStatusEnum.ElementHasNoActualLocation,
                    exceptionMessage);

                return false;
            }

            try
            {
                // A location that is not a Surface is null after the cast above; it skips the
                // per-surface checks and falls through to Valid.
                if (actualLocation != null)
                {
                    // The location is exploded and each part, cast to Surface, must pass the panel
                    // check. The first failing part stops the loop, and its message becomes the
                    // detail.
                    var actualLocationExplodedSurfaces = actualLocation.Explode().Cast<Autodesk.DesignScript.Geometry.Surface>();

                    foreach (var actualLocationExplodedSurface in actualLocationExplodedSurfaces)
                    {
                        if (!AnalyticalAutomation.Geometry.Surface.IsValidForAnalyticalPanelWithStatus(
                            actualLocationExplodedSurface,
                            checkOpeningsValidity,
                            out AnalyticalAutomation.Geometry.Surface.SurfaceValidForAnalyticalPanelStatus surfaceValidStatus))

                        {
                            status = new ElementValidForAnalyticalPanelStatus(
                                ElementValidForAnalyticalPanelStatusEnum.ActualLocationNotValid, surfaceValidStatus.Message);

                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception while exploding, casting or checking counts as an invalid actual
                // location.
                status = new ElementValidForAnalyticalPanelStatus(
                        ElementValidForAnalyticalPanelStatusEnum.ActualLocationNotValid, e.Message);

                return false;
            }

            status = new ElementValidForAnalyticalPanelStatus(ElementValidForAnalyticalPanelStatusEnum.Valid);

            return true;
        }
    }
}
