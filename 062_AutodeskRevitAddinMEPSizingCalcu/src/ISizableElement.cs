using System.ComponentModel;
using Autodesk.Revit.DB;
using static Autodesk.Revit.DB.ElementReferenceType;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// A live view over an MEP element that can be inspected and resized, derived from its (possibly
/// stable-encoded) reference. The interface is exposed to the UI so that it is independent of 
/// the underlying element type.
/// Callers: attach a handler to <see cref="INotifyPropertyChanged.PropertyChanged"/> to be 
/// notified of any changes to the view of the element from Revit; inspect the element's
/// properties; and call <see cref="ApplyProfile"/> when a transaction is open to resize the
/// element.
/// </summary>
public interface ISizableElement : INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// The element's stable reference encoded as a string.
    /// </summary>
    string StableRef { get; }
    /// <summary>
    /// <c>true</c> if the element is a pipe; <c>false</c> if it is a duct.
    /// </summary>
    bool IsPipe { get; }
    /// <summary>
    /// The element's current cross-sectional profile.
    /// </summary>
    Profile Shape { get; }
    /// <summary>
    /// The flow rate carried by the element, or <c>null</c> if unavailable.
    /// </summary>
    double? Flow { get; }
    /// <summary>
    /// The element's interior roughness, or <c>null</c> if unavailable.
    /// </summary>
    double? Roughness { get; }
    /// <summary>
    /// The set of profile sizes to which this element can legitimately be resized.
    /// </summary>
    Models.SizeConstraint PossibleSizes { get; }
    /// <summary>
    /// The profile sizes in <see cref="PossibleSizes"/> that are <em>preferable</em> from
    /// an engineering perspective alone.
    /// </summary>
    List<Profile> PreferredSizes { get; }

    /// <summary>
    /// Resolve <paramref name="reference"/> against <paramref name="ctx"/> and wrap the
    /// result, or <c>null</c> if it is of an unsupported type.
    /// </summary>
    public static ISizableElement? TryWrap(RevitDocumentContext ctx, Reference reference) =>
        reference.ElementReferenceType == REFERENCE_TYPE_NONE 
        && ctx.Document.GetElement(reference) is { } el
        && reference.ConvertToStableRepresentation(ctx.Document) is var stableRef
        ? el switch
        {
            Autodesk.Revit.DB.Plumbing.Pipe pipe   => DesignPipeElement.TryCreate(ctx, pipe, stableRef),
            Autodesk.Revit.DB.Mechanical.Duct duct => DesignDuctElement.TryCreate(ctx, duct, stableRef),
            FabricationPart fab                    => FabricationStraightElement.TryCreate(ctx, fab, stableRef),
            _                                      => null
        } : null;

    /// <summary>
    /// Set the element's cross-sectional profile to <paramref name="newProfile"/>.
    /// </summary>
    /// <param name="doc"><see cref="Document"/> that <see cref="StableRef"/> is in.</param>
    /// <param name="newProfile">The new profile value.</param>
    /// <remarks>This function looks up the element by its stable reference, which means it can fail if the corresponding element is deleted.</remarks>
    void ApplyProfile(Document doc, Profile newProfile);
}
