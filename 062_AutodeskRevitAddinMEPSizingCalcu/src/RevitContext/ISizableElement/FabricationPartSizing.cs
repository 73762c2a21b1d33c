/*
 * Reads and changes the cross-section size of Revit fabrication parts. A part's current profile
 * comes from its connectors when they all agree. Failing that, it comes from the built-in width,
 * depth and diameter parameters, and then from its dimension definitions. Allowed sizes come from
 * the part's product list, with each entry turned into a circular, rectangular or oval profile. A
 * chosen size is applied either by writing the matching entry's size string to the size parameter,
 * or by setting width, depth or diameter dimensions with the built-in parameters as a fallback.
 * Failed lookups and sets post debug warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement
{
    /// <summary>
    /// Size reading and size changes for Fabrication parts.
    /// </summary>
    internal static class FabricationPartSizing
    {
        /// <summary>
        /// Shared threshold: values at or below it count as absent, and sizes within it count as
        /// equal when comparing profiles or checking a value that was set.
        /// </summary>
        private const double Tolerance = 1e-09;

        private const BuiltInParameter FabricationPartSizeIdParam = (BuiltInParameter)(-1140943);
        /// <summary>
        /// These width, depth and diameter parameters are the first read source in
        /// TryReadBuiltInProfile. They are also the write fallback when no modifiable dimension
        /// definition takes a value.
        /// </summary>
        private const BuiltInParameter FabricationDiameterParam = (BuiltInParameter)(-1140912);
        private const BuiltInParameter FabricationWidthParam = (BuiltInParameter)(-1140929);
        private const BuiltInParameter FabricationDepthParam = (BuiltInParameter)(-1140930);

        /// <summary>
        /// Compared against dim.Type to pick each role when reading or setting dimension
        /// definitions.
        /// </summary>
        private const FabricationDimensionType WidthDimension = (FabricationDimensionType)1;
        private const FabricationDimensionType DepthDimension = (FabricationDimensionType)2;
        private const FabricationDimensionType DiameterDimension = (FabricationDimensionType)3;

        // A straight fabrication run, else a generic elbow.
        internal static ISizableElement TryWrap(RevitDocumentContext ctx, FabricationPart fab, string stableRef) =>
            (FabricationStraightElement.TryCreate(ctx, fab, stableRef) as ISizableElement)
            ?? FabricationElbowElement.TryCreate(ctx, fab, stableRef);          // generic elbows only

        // Ducts and pipes both arrive as FabricationPart; tell them apart by the first connector's domain.
        internal static bool IsPipingDomain(FabricationPart fab) =>
            fab.ConnectorManager?.Connectors?.Cast<Connector>().FirstOrDefault()?.Domain == Domain.DomainPiping;

        // The profile shared by all connectors, else null.
        internal static Profile? GetUniformConnectorProfile(FabricationPart fab)
        {
            // A null connector manager or connector set leaves profiles null, which the check
            // below treats like an empty list.
            var profiles = fab.ConnectorManager?.Connectors?.Cast<Connector>()
                .Select(ProfileFromConnector).ToList();
            // A single connector of an unsupported shape makes the whole result null rather than
            // being skipped.
            if (profiles is not { Count: > 0 } || profiles.Any(p => p is null))
            {
                return null;
            }
            var uniform = profiles[0]!;
            // Example: two round connectors of radius 0.25 give CircularProfile(0.5); if one had
            // radius 0.3 the result is null.
            return profiles.All(p => uniform.SameSize(p!, Tolerance)) ? uniform : null;
        }

        /// <summary>
        /// Connector agreement wins; a part whose ends differ in size falls back to its width,
        /// depth or diameter values.
        /// </summary>
        internal static Profile? GetFabricationProfile(FabricationPart fab) =>
            GetUniformConnectorProfile(fab) ?? GetProfileFromPrimaryDimensions(fab);

        internal static SizeConstraint GetProductListPossibleSizes(FabricationPart fab)
        {
            // SizeMapToProfile drops entries whose width/diameter is not positive or whose shape
            // cannot be resolved.
            var profiles = fab.GetProductListSizes().Select(map => SizeMapToProfile(map, fab)).Where(p => p is not null)
                .Cast<Profile>().ToList();
            if (profiles.Count == 0)
            {
                ApplicationServices.Application.PostInHouseDbgWarn($"Product list for {fab.Id.Value} yielded no readable profiles",
                    "Group Aurora", "2026-04-07");
            }
            // An empty result is still returned as a Restricted constraint offering no choices;
            // each allowed profile carries an empty warning list.
            return new SizeConstraint.Restricted(profiles.Select(p => (p, new List<Warning>())).ToList());
        }

        internal static void ApplyViaProductList(FabricationPart fab, Profile target)
        {
            // Takes the first entry whose resolved profile equals the target within Tolerance;
            // later entries of the same size are ignored.
            var entry = fab.GetProductListSizes().FirstOrDefault(map => SizeMapMatchesProfile(fab, map, target));
            if (entry is null)
            {
                ApplicationServices.Application.PostInHouseDbgWarn(
                    $"No matching product entry for {target.Width:F6}x{target.Height:F6} in part {fab.Id.Value}", "Group Aurora", "2026-04-07");
                // Nothing is written when no entry matches, so the part keeps its current size.
                return;
            }
            // Instance size-table string; SetSize throws when size management is enabled.
            fab.get_Parameter(FabricationPartSizeIdParam)?.Set(entry.SizeString);
        }

        internal static void ApplyViaDimensions(FabricationPart fab, Profile target)
        {
            // Any other profile type leaves the part unchanged apart from a warning.
            switch (target)
            {
                case CircularProfile circular:
                    ApplyCircularDimensions(fab, circular);
                    break;
                case RectangularProfile rectangular:
                    ApplyRectangularDimensions(fab, rectangular);
                    break;
                case OvalProfile oval:
                    ApplyOvalDimensions(fab, oval);
                    break;
                default:
                    ApplicationServices.Application.PostInHouseDbgWarn($"Fabrication part {fab.Id.Value} has unsupported profile {target}", "Group Aurora", "2026-06-22");
                    break;
            }
        }

        // Set every modifiable dimension of a matching role; warn if a role could not be set.
        private static void ApplyCircularDimensions(FabricationPart fab, CircularProfile target)
        {
            // The built-in diameter parameter is tried only when no modifiable diameter definition
            // accepted the value.
            if (!TrySetModifiableDimensions(fab, dim => dim.Type == DiameterDimension, target.Diameter)
                && !TrySetBuiltIn(fab, FabricationDiameterParam, target.Diameter))
            {
                WarnNoModifiableDimensions(fab, target);
            }
        }

        private static void ApplyRectangularDimensions(FabricationPart fab, RectangularProfile target)
        {
            // Width and depth are attempted independently, so the width may change even when the
            // depth fails, and both must succeed to avoid the warning. Example: target 0.5 x 0.25
            // with a read-only depth parameter and no modifiable depth definition sets the width
            // to 0.5 and then warns.
            var widthSet = TrySetModifiableDimensions(fab, dim => dim.Type == WidthDimension, target.Width)
                || TrySetBuiltIn(fab, FabricationWidthParam, target.Width);
            var heightSet = TrySetModifiableDimensions(fab, dim => dim.Type == DepthDimension, target.Height)
                || TrySetBuiltIn(fab, FabricationDepthParam, target.Height);
            if (!widthSet || !heightSet)
            {
                WarnNoModifiableDimensions(fab, target);
            }
        }

        private static void ApplyOvalDimensions(FabricationPart fab, OvalProfile target)
        {
            // Same two-role scheme as the rectangle, with the oval's width and height mapped to
            // the width and depth roles.
            var widthSet = TrySetModifiableDimensions(fab, dim => dim.Type == WidthDimension, target.Width)
                || TrySetBuiltIn(fab, FabricationWidthParam, target.Width);
            var heightSet = TrySetModifiableDimensions(fab, dim => dim.Type == DepthDimension, target.Height)
                || TrySetBuiltIn(fab, FabricationDepthParam, target.Height);
            if (!widthSet || !heightSet)
            {
                WarnNoModifiableDimensions(fab, target);
            }
        }

        // Sets every modifiable definition matching the role; true if at least one instance changed.
        private static bool TrySetModifiableDimensions(FabricationPart fab,
            Func<FabricationDimensionDefinition, bool> matches, double value)
        {
            var setOne = false;
            // The loop does not stop at the first success, so every matching modifiable definition
            // gets the value. Because && short-circuits, non-modifiable or non-matching
            // definitions are never written.
            foreach (var dim in fab.GetDimensionDefinitions())
            {
                if (dim.IsModifiable && matches(dim) && TrySetDimensionValue(fab, dim, value))
                {
                    setOne = true;
                }
            }
            return setOne;
        }

        private static void WarnNoModifiableDimensions(FabricationPart fab, Profile target)
        {
            ApplicationServices.Application.PostInHouseDbgWarn($"Fabrication part {fab.Id.Value} has no modifiable dimensions for profile {target}", "Group Aurora", "2026-06-22");
        }

        private static Profile? GetProfileFromPrimaryDimensions(FabricationPart fab)
        {
            // Built-in parameters first, then the dimension definitions.
            var builtInProfile = TryReadBuiltInProfile(fab);
            // A built-in profile is returned even if the dimension definitions would describe a
            // different one.
            if (builtInProfile is not null)
            {
                return builtInProfile;
            }

            // Only the first positive value of each role is kept; later definitions of the same
            // type are ignored.
            double? width = null, depth = null, diameter = null;
            foreach (var dim in fab.GetDimensionDefinitions())
            {
                var value = fab.GetDimensionValue(dim);
                switch (dim.Type)
                {
                    case DiameterDimension when diameter is null && value > Tolerance:
                        diameter = value;
                        break;
                    case WidthDimension when width is null && value > Tolerance:
                        width = value;
                        break;
                    case DepthDimension when depth is null && value > Tolerance:
                        depth = value;
                        break;
                }
            }
            return ProfileFromPrimaryDimensions(fab, width, depth, diameter);
        }

        private static Profile? TryReadBuiltInProfile(FabricationPart fab) =>
            ProfileFromPrimaryDimensions(fab,
                Utils.Params.TryRead(fab, FabricationWidthParam),
                Utils.Params.TryRead(fab, FabricationDepthParam),
                Utils.Params.TryRead(fab, FabricationDiameterParam));

        private static Profile? ProfileFromPrimaryDimensions(FabricationPart fab,
            double? width, double? depth, double? diameter)
        {
            // Width and depth together take priority over diameter. Width 1.0, depth 0.5 and
            // diameter 0.3 yield a width-depth profile, while width 1.0 with a null depth and
            // diameter 0.3 yield CircularProfile(0.3).
            if (width is > Tolerance and var w && depth is > Tolerance and var d)
            {
                return ProfileFromWidthDepth(fab, w, d);
            }
            if (diameter is > Tolerance and var dia)
            {
                return new CircularProfile(dia);
            }
            // Null means no usable size, so GetFabricationProfile returns null as well.
            return null;
        }

        private static Profile ProfileFromWidthDepth(FabricationPart fab, double width, double depth)
        {
            // Only the first connector's shape can make the result oval; a part with no connectors
            // or any other shape gets a rectangle.
            var shape = fab.ConnectorManager?.Connectors?.Cast<Connector>().FirstOrDefault()?.Shape;
            return shape switch
            {
                ConnectorProfileType.Oval => new OvalProfile(width, depth),
                _ => new RectangularProfile(width, depth),
            };
        }

        // A dimension setter assigns a value without enforcing it; verify the instance took it.
        private static bool TrySetDimensionValue(FabricationPart fab,
            FabricationDimensionDefinition dim, double value)
        {
            // Reading the value back and comparing within Tolerance makes a value the part clamped
            // or ignored report false. That lets the caller try the built-in parameter instead.
            fab.SetDimensionValue(dim, value);
            return Utils.Tolerance.WithinTolerence(fab.GetDimensionValue(dim), value, Tolerance);
        }

        private static bool TrySetBuiltIn(FabricationPart fab, BuiltInParameter bip, double value)
        {
            var param = fab.get_Parameter(bip);
            // A read-only or missing parameter reports false without calling Set; otherwise the
            // result of Set is returned.
            return param is { IsReadOnly: false } && param.Set(value);
        }

        /// <summary>
        /// Collects the owners of every connector linked to this part's connectors and returns the
        /// first distinct straight among them, or null when none is linked. Which straight comes
        /// first follows connector enumeration order.
        /// </summary>
        internal static FabricationPart? ConnectedStraight(FabricationPart fab) =>
            fab.ConnectorManager?.Connectors?.Cast<Connector>()
                .SelectMany(c => c.AllRefs.Cast<Connector>())
                .Select(c => c.Owner)
                .OfType<FabricationPart>()
                .Where(p => p.IsAStraight()).Distinct().ToList() is { Count: > 0 } straights
                ? straights[0] : null;

        /// <summary>
        /// Round connectors expose a radius, so the diameter is twice it. Other shapes map to null,
        /// which makes GetUniformConnectorProfile give up.
        /// </summary>
        private static Profile? ProfileFromConnector(Connector conn) => conn.Shape switch
        {
            ConnectorProfileType.Round => new CircularProfile(conn.Radius * 2),
            ConnectorProfileType.Rectangular => new RectangularProfile(conn.Width, conn.Height),
            ConnectorProfileType.Oval => new OvalProfile(conn.Width, conn.Height),
            _ => null,
        };

        // Revit fabrication size entries use width/depth for rectangles and width_diameter for
        // round stock; when profile type is missing, rely on non-zero depth vs diameter.
        private static Profile? SizeMapToProfile(FabricationPartSizeMap map, FabricationPart fab)
        {
            // An entry without a positive width/diameter cannot describe any profile, so it is
            // skipped.
            if (map.WidthDiameter <= Tolerance)
            {
                return null;
            }

            var profileType = ResolveProfileType(map, fab);
            return profileType switch
            {
                ConnectorProfileType.Round => new CircularProfile(map.WidthDiameter),
                ConnectorProfileType.Rectangular => new RectangularProfile(map.WidthDiameter, map.Depth),
                ConnectorProfileType.Oval => new OvalProfile(map.WidthDiameter, map.Depth),
                _ => null,
            };
        }

        private static bool SizeMapMatchesProfile(FabricationPart fab, FabricationPartSizeMap map, Profile profile)
        {
            // Converts through the same method used to list sizes, so a profile offered by
            // GetProductListPossibleSizes matches its own entry.
            var candidate = SizeMapToProfile(map, fab);
            return candidate is not null && candidate.SameSize(profile, Tolerance);
        }

        private static ConnectorProfileType ResolveProfileType(FabricationPartSizeMap map, FabricationPart fab)
        {
            // Precedence: the entry's own type first, then the first connector's supported shape,
            // then a guess from depth.
            if (map.ProfileType != ConnectorProfileType.Invalid)
            {
                return map.ProfileType;
            }

            var shape = fab.ConnectorManager?.Connectors?.Cast<Connector>().FirstOrDefault()?.Shape;
            if (shape is ConnectorProfileType.Round or ConnectorProfileType.Rectangular or ConnectorProfileType.Oval)
            {
                return shape.Value;
            }

            // Example: an entry of Invalid type on a part with no connectors resolves to Round
            // when its depth is 0, and to Rectangular when its depth is 0.5.
            return map.Depth <= Tolerance ? ConnectorProfileType.Round : ConnectorProfileType.Rectangular;
        }
    }
}
