/*
 * Wraps the Revit sizing calculator for one document together with one mutable SizingOptions
 * object. Velocity and Friction first write the given profile's shape and dimensions into the
 * shared options, then query the calculator. CalculateSizeByVelocity and CalculateSizeByFriction
 * run the calculator and read the resulting size back out of the same options. Each call therefore
 * sees whatever shape the previous call or the caller left there. Static helpers list the
 * document's design duct and pipe sizes and enumerate straight fabrication buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// Our own wrapper over the sizing calculator interfaces exposed by the Revit API.
/// </summary>
public class SizingCalculatorWrapper
{
    /// <summary>
    /// Kept for the parameterless GetDesignDuctSizes overload.
    /// </summary>
    Document _document;

    private readonly SizingCalculator _calculator;
    private readonly SizingOptions _options;

    ///<summary>Creates a calculator over <paramref name="Document"/> that uses <paramref name="Options"/>.</summary>
    public SizingCalculatorWrapper(Document Document, SizingOptions Options)
    {
        _document = Document;
        _calculator = new(_document);
        _options = Options;
    }

    public static List<Profile> GetDesignDuctSizes(Document doc)
    {
        var result = new List<Profile>();
        foreach (var shape in new[] {
            ConnectorProfileType.Rectangular,
            ConnectorProfileType.Round,
            ConnectorProfileType.Oval })
        {
            // Reads the document's duct size settings for this shape and keeps only the sizes
            // flagged UsedInSizing.
            var diameters = SizingOptions.GetDuctSizes(doc, shape)
                            .Where(s => s.UsedInSizing)
                            .Select(s => s.NominalDiameter)
                            .ToList();

            if (shape == ConnectorProfileType.Round)
                result.AddRange(diameters.Select(d => (Profile)new CircularProfile(d)));
            else
            {
                Func<double, double, Profile> ctor = shape == ConnectorProfileType.Oval
                    ? (double w, double h) => new OvalProfile(w, h)
                    : (double w, double h) => new RectangularProfile(w, h);
                // Rectangular and oval sizes are every width-by-height pair from that shape's
                // nominal list: sizes {0.5, 1} give 0.5x0.5, 0.5x1, 1x0.5 and 1x1.
                result.AddRange(diameters.SelectMany(w => diameters, ctor.Invoke));
            }
        }
        return result;
    }
    
    public List<Profile> GetDesignDuctSizes() => GetDesignDuctSizes(_document);

    public static List<Profile> GetDesignPipeSizes(Document Document)
    {

        // The sorted set merges sizes from all pipe segments, drops repeats and orders them
        // ascending: segments with {0.1, 0.2} and {0.2, 0.3} give 0.1, 0.2, 0.3.
        SortedSet<double> diameters = [];
        var segments = new FilteredElementCollector(Document).OfClass(typeof(PipeSegment)).Cast<PipeSegment>();

        foreach (var seg in segments)
        {
            foreach (var size in seg.GetSizes())
                 if (size.UsedInSizing && size.NominalDiameter > 0) diameters.Add(size.NominalDiameter);
        }

        return diameters.Select(d => (Profile)new CircularProfile(d)).ToList();
    }

    /// <summary>
    /// Enumerates all straight-unit buttons across every palette and condition pair.
    /// </summary>
    internal static IEnumerable<(FabricationServiceButton button, int condition)> StraightConditions(FabricationService service)
    {
        // Lazily walks every palette and every button, skipping null and non-straight buttons, and
        // yields one pair per condition index.
        for (int p = 0; p < service.PaletteCount; p++)
        for (int b = 0; b < service.GetButtonCount(p); b++)
        {
            var button = service.GetButton(p, b);
            if (button?.IsStraight != true) continue;
            for (int c = 0; c < button.ConditionCount; c++)
                yield return (button, c);
        }
    }

    /// <summary>
    /// Maps a <see cref="ConnectorProfileType"/> to its profile class.
    /// </summary>
    internal static Type ProfileTypeToClass(ConnectorProfileType profileType)
        => profileType switch
        {
            ConnectorProfileType.Round => typeof(CircularProfile),
            ConnectorProfileType.Oval  => typeof(OvalProfile),
            _                          => typeof(RectangularProfile)
        };

    /// <summary>
    /// ConfigureOptions must run first, because the calculator reads the shape and dimensions from
    /// the shared options.
    /// </summary>
    public double Velocity(double flow, Profile profile)
    {
        ConfigureOptions(profile);
        return _calculator.Velocity(flow, _options);
    }

    public double Friction(double flow, Profile profile)
    {
        ConfigureOptions(profile);
        return _calculator.Friction(flow, _options);
    }

    public Profile CalculateSizeByVelocity(double flow, double velocity)
    {
        // The result is read back from _options afterwards, using whichever ProfileType was last
        // set there.
        _calculator.CalculateSizeByVelocity(flow, velocity, _options);
        return ExtractProfile();
    }

    public Profile CalculateSizeByFriction(double flow, double friction)
    {
        _calculator.CalculateSizeByFriction(flow, friction, _options);
        return ExtractProfile();
    }

    // ── Helpers ─────────────────────────────────────────────────

    private void ConfigureOptions(Profile profile)
    {
        // A circular profile sets only WidthOrDiameter, so Height keeps the value from an earlier
        // call. A null profile reaches the default branch and throws.
        switch (profile)
        {
            case RectangularProfile rect:
                _options.ProfileType = ConnectorProfileType.Rectangular;
                _options.WidthOrDiameter = rect.Width;
                _options.Height = rect.Height;
                break;

            case CircularProfile round:
                _options.ProfileType = ConnectorProfileType.Round;
                _options.WidthOrDiameter = round.Diameter;
                break;

            case OvalProfile oval:
                _options.ProfileType = ConnectorProfileType.Oval;
                // Oval sides are stored larger first: an oval 0.3 wide by 0.6 high sets
                // WidthOrDiameter to 0.6 and Height to 0.3.
                _options.WidthOrDiameter = Math.Max(oval.Width, oval.Height);
                _options.Height = Math.Min(oval.Width, oval.Height);
                break;

            default:
                throw new NotSupportedException($"Unsupported profile type: {profile?.GetType().Name ?? "null"}");
        }
    }

    /// <summary>
    /// Rebuilds a profile from the current options; an oval set up by ConfigureOptions comes back
    /// with its larger side as Width.
    /// </summary>
    private Profile ExtractProfile() =>
        _options.ProfileType switch
        {
            ConnectorProfileType.Rectangular => new RectangularProfile(_options.WidthOrDiameter, _options.Height),
            ConnectorProfileType.Round => new CircularProfile(_options.WidthOrDiameter),
            ConnectorProfileType.Oval => new OvalProfile(_options.WidthOrDiameter, _options.Height),
            _ => throw new NotSupportedException($"Unsupported profile type: {_options.ProfileType}")
        };
}
