using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;

public class SizingCalculatorWrapper
{
    Document _document;
    private readonly SizingCalculator _calculator;
    private readonly SizingOptions _options;

    public SizingCalculatorWrapper(Document Document, SizingOptions Options)
    {
        _document = Document;
        _calculator = new SizingCalculator(_document);
        _options = Options;
    }

    /// <summary>
    ///  Get the sizes that the duct type is configured for.
    /// </summary>
    /// <param name="doc">The currently loaded document</param>
    /// <returns>Flat list of available sizes</returns>
    public static List<Profile> GetDesignDuctSizes(Document doc)
    {
        var profiles = new List<Profile>();
        var ConnectorProfileTypes = new[] { ConnectorProfileType.Rectangular, ConnectorProfileType.Round, ConnectorProfileType.Oval };

        foreach (var profileType in ConnectorProfileTypes)
        {
            var diameters = SizingOptions.GetDuctSizes(doc, profileType)
                                .Where(s => s.UsedInSizing)
                                .Select(s => s.NominalDiameter)
                                .ToList();

            if (profileType == ConnectorProfileType.Round)
            {
                // A round duct uses each diameter once, so n diameters give n profiles.
                profiles.AddRange(diameters.Select(d => new CircularProfile(d)));
            }
            else
            {
                Func<double, double, Profile> ctor = profileType == ConnectorProfileType.Oval
                    ? (w, h) => new OvalProfile(w, h)
                    : (w, h) => new RectangularProfile(w, h);

                // Rectangular and oval sizes are every width paired with every height, including
                // both orders. For example, 3 diameters give 9 profiles, and 200 x 300 and 300 x
                // 200 both appear.
                profiles.AddRange(from w in diameters from h in diameters select ctor(w, h));
            }
        }

        return profiles;
    }

    /// <summary>
    ///  Get the sizes that the duct type is configured for.
    /// </summary>
    /// <returns>Flat list of available sizes</returns>
    public List<Profile> GetDesignDuctSizes()
    {
        return GetDesignDuctSizes(_document);
    }

    public sealed record DesignPipeSize(
        CircularProfile NominalDiameter,
        CircularProfile InnerDiameter,
        ElementId SegmentId
    );

    /// <summary>
    /// Gets the pipe sizes that are configured for a specific Pipe segment in the Revit document.
    /// </summary>
    /// <remarks>If the pipe has no PipeSegment, an empty list is returned. If the pipe type has no routing
    /// preferences, the valid sizes of the pipe's own segment are returned. Otherwise the sizes are determined by the
    /// routing preferences of the pipe type, and include both the nominal and inner diameters of each valid size.</remarks>
    /// <param name="doc">The Revit document containing the pipe.</param>
    /// <param name="pipe">The Pipe element for which to retrieve the design pipe sizes.</param>
    /// <returns>A list of <see cref="DesignPipeSize"/> objects representing the valid pipe sizes for the specified pipe.
    /// If no sizes are configured, returns an empty list.</returns>
    public static List<DesignPipeSize> GetDesignPipeSizes(Document Document, Pipe pipe)
    {

        var segment = pipe.PipeSegment;
        // A pipe type that is not an MEPCurveType gives no preferences, so the pipe's own segment
        // is used instead.
        var preferences = (pipe.PipeType as MEPCurveType)?.RoutingPreferenceManager;

        // The segment check runs first, so a pipe without a segment returns empty even when it has
        // routing preferences.
        if (segment is null)
        {
            return [];
        }
        if (preferences is null)
        {
            return [.. ValidSizes(segment).Select(size => new DesignPipeSize(
                new CircularProfile(size.NominalDiameter),
                new CircularProfile(size.InnerDiameter),
                segment.Id))];
        }

        // Collect all configured nominal diameters across every segment+size combination
        var configuredDiameters = new SortedSet<double>();
        // The SortedSet merges a diameter that appears in several segments and keeps the results
        // in ascending order.
        var ruleCount = preferences.GetNumberOfRules(RoutingPreferenceRuleGroupType.Segments);
        for (int i = 0; i < ruleCount; i++)
        {
            var rule = preferences.GetRule(RoutingPreferenceRuleGroupType.Segments, i);
            // Skips rules with no part assigned, and below, parts that are not pipe segments.
            if (rule.MEPPartId == ElementId.InvalidElementId) continue;

            var seg = Document.GetElement(rule.MEPPartId) as PipeSegment;
            if (seg == null) continue;

            foreach (var size in ValidSizes(seg))
            {
                configuredDiameters.Add(size.NominalDiameter);
            }
        }

        // For each configured diameter, find the segment whose size matches
        var results = new List<DesignPipeSize>();
        foreach (var diameter in configuredDiameters)
        {
            // Asks the routing preferences which segment they would pick for this diameter. That
            // segment can differ from the one the diameter was collected from.
            var conditions = new Autodesk.Revit.DB.RoutingConditions(Autodesk.Revit.DB.RoutingPreferenceErrorLevel.None);
            conditions.AppendCondition(new Autodesk.Revit.DB.RoutingCondition(diameter));
            var segmentId = preferences.GetMEPPartId(RoutingPreferenceRuleGroupType.Segments, conditions);

            if (segmentId == ElementId.InvalidElementId) continue;

            var seg = Document.GetElement(segmentId) as PipeSegment;

            if (seg is null) continue;

            // The diameter is kept only if the chosen segment itself has a matching size within
            // tolerance. Otherwise it is left out of the results.
            var size = ValidSizes(seg).FirstOrDefault(s => Tolerance.WithinTolerence(s.NominalDiameter, diameter));
            if (size != null)
            {
                results.Add(new DesignPipeSize(
                    new CircularProfile(size.NominalDiameter),
                    new CircularProfile(size.InnerDiameter),
                    segmentId));
            }
        }

        return results;
    }

    /// <summary>
    /// Gets a collection of valid pipe sizes for the specified piping segment.
    /// </summary>
    /// <remarks>A pipe size is considered valid if it has a positive nominal diameter and is marked for use in
    /// sizing calculations. Sizes with a non-positive nominal diameter are logged as warnings and excluded from the
    /// result.</remarks>
    /// <param name="segment">The piping segment for which to retrieve valid pipe sizes. Cannot be null.</param>
    /// <returns>An enumerable collection of valid <see cref="MEPSize"/> objects representing the pipe sizes that meet the
    /// specified criteria. The collection will not include any sizes with a non-positive nominal diameter or those not
    /// used in sizing.</returns>
    private static IEnumerable<MEPSize> ValidSizes(PipeSegment segment)
    {
        // This is an iterator, so the warnings are posted again each time the result is
        // enumerated.
        foreach (var size in segment.GetSizes())
        {
            if (size.NominalDiameter <= 0)
            {
                Application.PostInHouseDbgWarn($"Size {size.NominalDiameter} is not valid for sizing because it has a non-positive nominal diameter.");
                continue;
            }
            if (size.UsedInSizing)
            {
                yield return size;
            }
        }
    }

    /// <summary>
    ///  Get the pipe sizes configured for all pipe segments in the document.
    /// </summary>
    /// <param name="Document">A Revit document</param>
    /// <returns>A flat list of all the 'used in sizing' sizes</returns>
    public static List<Profile> GetDesignPipeSizes(Document Document)
    {
        // Merges diameters from every pipe segment in the document, so only nominal sizes are
        // returned, without inner diameters or segments. Non-positive sizes are skipped silently
        // here, unlike in ValidSizes.
        var diameters = new SortedSet<double>();

        foreach (var segment in new FilteredElementCollector(Document).OfClass(typeof(PipeSegment)).Cast<PipeSegment>())
        {
            foreach (var size in segment.GetSizes())
            {
                if (!size.UsedInSizing || size.NominalDiameter <= 0)
                {
                    continue;
                }
                diameters.Add(size.NominalDiameter);
            }
        }

        return diameters.Select(d => new CircularProfile(d) as Profile).ToList();
    }

    /// <summary>
    /// Yields one entry per condition of each straight button. Buttons that are null, not straight,
    /// or have no conditions yield nothing.
    /// </summary>
    internal static IEnumerable<(FabricationServiceButton Button, int ConditionId)> StraightConditions(FabricationService service)
    {
        for (int p = 0; p < service.PaletteCount; p++)
        {
            for (int b = 0; b < service.GetButtonCount(p); b++)
            {
                var button = service.GetButton(p, b);
                // Comparing against true also skips a null button, whose IsStraight reads as null.
                if (button?.IsStraight != true) continue;

                for (int c = 0; c < button.ConditionCount; c++)
                    yield return (button, c);
            }
        }
    }

    /// <summary>
    /// Any profile type other than Round or Oval maps to RectangularProfile.
    /// </summary>
    internal static Type ProfileTypeToClass(ConnectorProfileType profileType)
    {
        return profileType switch
        {
            ConnectorProfileType.Round => typeof(CircularProfile),
            ConnectorProfileType.Oval => typeof(OvalProfile),
            _ => typeof(RectangularProfile),
        };
    }

    /// <summary>
    /// Calculates velocity and friction loss using SizingCalculator API
    /// Supports all profile types by configuring SizingOptions dynamically
    /// </summary>
    public double Velocity(double flow, Profile profile)
    {
        // A flow of zero or less returns 0 without calling the calculator and without changing
        // _options.
        if (flow > 0)
        {
            ConfigureOptions(profile);
            return _calculator.Velocity(flow, _options);
        }
        else return 0.0;
    }

    public double Friction(double flow, Profile profile)
    {
        if (flow > 0)
        {
            ConfigureOptions(profile);
            return _calculator.Friction(flow, _options);
        }
        else return 0.0;
    }
    /// <summary>
    /// Sizes using whatever ProfileType and dimensions _options currently holds. That may be the
    /// profile left by an earlier Velocity or Friction call, not only the options passed to the
    /// constructor.
    /// </summary>
    public Profile CalculateSizeByVelocity(double flow, double velocity)
    {
        // The calculator writes its result back into _options, so ExtractProfile must run after
        // this call.
        _calculator.CalculateSizeByVelocity(flow, velocity, _options);
        return ExtractProfile();

    }
    public Profile CalculateSizeByFriction(double flow, double friction)
    {
        _calculator.CalculateSizeByFriction(flow, friction, _options);
        return ExtractProfile();
    }
    /// <summary>
    /// Writes into the shared _options that later calls also read. The Round case leaves Height at
    /// whatever value it had before, so options carry state from one call to the next.
    /// </summary>
    private void ConfigureOptions(Profile profile)
    {
        switch (profile)
        {
            case RectangularProfile rp:
                _options.ProfileType = ConnectorProfileType.Rectangular;
                _options.WidthOrDiameter = rp.Width;
                _options.Height = rp.Height;
                break;
            case CircularProfile cp:
                _options.ProfileType = ConnectorProfileType.Round;
                _options.WidthOrDiameter = cp.Diameter;
                break;
            case OvalProfile op:
                _options.ProfileType = ConnectorProfileType.Oval;
                // An oval is always passed with its larger side as WidthOrDiameter and its smaller
                // side as Height. For example, a 300 x 500 oval is configured as 500 wide by 300
                // high.
                _options.WidthOrDiameter = Math.Max(op.Width, op.Height);
                _options.Height = Math.Min(op.Width, op.Height);
                break;
            default:
                // Null also ends up here, because no case pattern matches null.
                throw new NotSupportedException($"Unsupported profile type: {profile?.GetType().Name ?? "null"}");
        }
    }

    /// <summary>
    /// Extracts a Profile from SizingOptions after calculation
    /// </summary>
    private Profile ExtractProfile()
    {
        switch (_options.ProfileType)
        {
            case ConnectorProfileType.Rectangular:
                return new RectangularProfile(_options.WidthOrDiameter, _options.Height);
            case ConnectorProfileType.Round:
                return new CircularProfile(_options.WidthOrDiameter);
            case ConnectorProfileType.Oval:
                return new OvalProfile(_options.WidthOrDiameter, _options.Height);
            default:
                throw new NotSupportedException($"Unsupported profile type: {_options.ProfileType}");
        }
    }
}
