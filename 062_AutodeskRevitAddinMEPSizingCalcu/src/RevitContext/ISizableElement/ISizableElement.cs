/*
 * Declares the contract a sizing session uses for any resizable pipe, duct, fabrication part or
 * fitting: size, flow and fluid data with change notification, plus a way to apply a new profile.
 * TryWrap is the entry point that turns a picked Revit reference into the matching implementation,
 * or null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement
{
    public interface ISizableElement : INotifyPropertyChanged, IDisposable
    {
        string StableRef { get; }
        bool IsPipe { get; }
        Profile Profile { get; }
        double? Flow { get; }
        double? Roughness { get; }
        double? Density { get; }
        double? Viscosity { get; }
        SizeConstraint? PossibleSizes { get; }
        List<(Profile profile, List<Warning> warnings)>? PreferredSizes { get; }
        IReadOnlyDictionary<Profile, Profile>? NominalSizes { get; }
        void ApplyProfile(Document doc, Profile newProfile);

        /// <summary>
        /// Try to wrap a RVT <see cref="Reference"/> as a sizable element. Returns null for any
        /// element the Sizing Calculator doesn't support.
        /// </summary>
        public static ISizableElement? TryWrap(RevitDocumentContext ctx, Reference reference)
        {
            // Only references to a whole element pass; references to a face, edge or other
            // sub-element are rejected.
            if (reference.ElementReferenceType != ElementReferenceType.REFERENCE_TYPE_NONE)
            {
                return null;
            }

            Element? element = ctx.Document.GetElement(reference);
            if (element is null)
            {
                return null;
            }

            // The stable string lets the wrapper find the element again later instead of holding
            // on to the Element object.
            string stableRef = reference.ConvertToStableRepresentation(ctx.Document);
            // Dispatch is by runtime type. Each factory can still return null for an element it
            // can't size, and fabrication parts are routed through FabricationPartSizing.
            return element switch
            {
                Pipe pipe => DesignPipeElement.TryCreate(ctx, pipe, stableRef),
                Duct duct => DesignDuctElement.TryCreate(ctx, duct, stableRef),
                FabricationPart fab => FabricationPartSizing.TryWrap(ctx, fab, stableRef),
                FamilyInstance fi => DesignElbowElement.TryCreate(ctx, fi, stableRef),
                _ => null
            };
        }
    }
}
