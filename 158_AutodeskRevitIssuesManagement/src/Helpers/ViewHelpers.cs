/*
 * Converts camera values, given as double arrays or points, into Revit view state and finds views
 * in a document. Array overloads turn their input into points with ToXyz and forward to point
 * overloads, which check arguments and do the vector work. Orientations are applied only to
 * unlocked 3D views. Box corners are derived from the view's right direction. Views are found by
 * name or unique ID through one linear scan of all views, with sheet names compared after a cloud
 * prefix is stripped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Issues.Management.Extensions;

namespace Autodesk.Revit.Issues.Management.Helpers;

[ExcludeFromCodeCoverage]
public class ViewHelpers : IViewHelpers
{
    private readonly IFilteredElementCollectorFactory _filteredElementCollectorFactory;
    private readonly IViewOrientation3DFactory _viewOrientation3DFactory;

    public ViewHelpers(IFilteredElementCollectorFactory filteredElementCollectorFactory, IViewOrientation3DFactory viewOrientation3DFactory)
    {
        _filteredElementCollectorFactory = filteredElementCollectorFactory;
        _viewOrientation3DFactory = viewOrientation3DFactory;
    }

    public IXYZ[] CalculateCorners(IView view, double[] eye, double[] target, double boxSize)
    {
        return CalculateCorners(view, eye.ToXyz(), target.ToXyz(), boxSize);
    }

    public IXYZ[] CalculateCorners(IView view, IXYZ eye, IXYZ target, double boxSize)
    {
        if (eye == null)
        {
            throw new ArgumentNullException(nameof(eye));
        }
        if (target == null)
        {
            throw new ArgumentNullException(nameof(target));
        }
        if (view == null)
        {
            throw new ArgumentNullException(nameof(view));
        }
        // A zero or negative box size throws.
        if (boxSize <= 0d)
        {
            throw new ArgumentException("The box size must be greater than or equal to zero.", nameof(boxSize));
        }

        // The view direction points from target toward eye. Up and side both lie perpendicular to
        // it, so the normalized diagonal lies in that plane. Example: with direction (0,0,1) and
        // right (1,0,0), up is (0,1,0), side is (-1,0,0) and the diagonal is (-0.707,0.707,0). At
        // a target of the origin with boxSize 2, the corners are (-1.414,1.414,0) and
        // (1.414,-1.414,0).
        IXYZ viewDirection = eye.Subtract(target).Normalize();
        IXYZ upDirection = viewDirection.CrossProduct(view.RightDirection);
        IXYZ sideDirection = viewDirection.CrossProduct(upDirection);
        IXYZ diagonal = upDirection.Add(sideDirection).Normalize();
        IXYZ firstCorner = target.Add(diagonal.Multiply(boxSize));
        IXYZ secondCorner = target.Add(diagonal.Negate().Multiply(boxSize));
        return new[] { firstCorner, secondCorner };
    }

    public IUIView GetUiView(IView view, IUIDocument uiDocument)
    {
        if (view == null)
        {
            throw new ArgumentNullException(nameof(view));
        }
        if (uiDocument == null)
        {
            throw new ArgumentNullException(nameof(uiDocument));
        }

        IList<IUIView> openViews = uiDocument.GetOpenUIViews();
        // Returns null when the view is not open in any UI window.
        IUIView uiView = openViews.FirstOrDefault(x => x.ViewId.Equals(view.Id));
        return uiView;
    }

    public bool OrientateView(IView view, double[] eye, double[] up, double[] target)
    {
        return OrientateView(view, ToViewOrientation3D(eye, up, target));
    }

    public bool OrientateView(IView view, IViewOrientation3D orientation)
    {
        if (view == null)
        {
            throw new ArgumentNullException(nameof(view));
        }

        IView3D view3D = view as IView3D;
        // Non-3D and locked views are left untouched and report false. True means the orientation
        // was set.
        if (view3D == null || view3D.IsLocked)
        {
            return false;
        }

        view3D.SetOrientation(orientation);
        return true;
    }

    public void RefreshViews(IUIDocument uiDocument)
    {
        if (uiDocument == null)
        {
            throw new ArgumentNullException(nameof(uiDocument));
        }
        // The active view is refreshed first, and then every open view is updated.
        uiDocument.RefreshActiveView();
        uiDocument.UpdateAllOpenViews();
    }

    public IViewOrientation3D ToViewOrientation3D(double[] eye, double[] up, double[] target)
    {
        IXYZ eyeXyz = eye.ToXyz();
        IXYZ upXyz = up.ToXyz();
        IXYZ targetXyz = target.ToXyz();
        return ToViewOrientation3D(eyeXyz, upXyz, targetXyz);
    }

    public IViewOrientation3D ToViewOrientation3D(IXYZ eye, IXYZ up, IXYZ target)
    {
        if (eye == null)
        {
            throw new ArgumentNullException(nameof(eye));
        }
        if (up == null)
        {
            throw new ArgumentNullException(nameof(up));
        }
        if (target == null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        // Recomputing up as right × forward makes it perpendicular to the view direction. Example:
        // eye (0,0,10), target at the origin and up (0,1,0.5) give forward (0,0,-1), right (1,0,0)
        // and upDirection (0,1,0).
        IXYZ forward = target.Subtract(eye).Normalize();
        IXYZ right = forward.CrossProduct(up);
        IXYZ upDirection = right.CrossProduct(forward);
        return _viewOrientation3DFactory.Create(eye, upDirection, forward);
    }

    public IView FindViewInDocumentByName(IUIDocument uiDocument, string cloudViewableName)
    {
        // A null name returns null before the uiDocument check, so no exception is thrown in that
        // case.
        if (cloudViewableName == null)
        {
            return null;
        }

        string equivalentRevitName = GetRevitViewNameForCloudViewableName(cloudViewableName);
        Predicate<IView> predicate = view =>
        {
            // Sheets are compared against the name with its prefix stripped, and all other views
            // against the full name. Both comparisons are ordinal and case-sensitive.
            string expectedName = view is IViewSheet ? equivalentRevitName : cloudViewableName;
            return view.Name == expectedName;
        };
        IView foundView = FindViewInDocumentByPredicate(uiDocument, predicate);
        return foundView;
    }

    public IView FindViewInDocumentById(IUIDocument uiDocument, string viewableId)
    {
        if (viewableId == null)
        {
            return null;
        }

        Predicate<IView> predicate = view => view.UniqueId == viewableId;
        IView foundView = FindViewInDocumentByPredicate(uiDocument, predicate);
        return foundView;
    }

    /// <summary>
    /// Returns the first view in collector order that satisfies the predicate, or null if none
    /// does. A null uiDocument throws.
    /// </summary>
    private IView FindViewInDocumentByPredicate(IUIDocument uiDocument, Predicate<IView> predicate)
    {
        if (uiDocument == null)
        {
            throw new ArgumentNullException(nameof(uiDocument));
        }

        IView result = null;
        IFilteredElementCollector collector = _filteredElementCollectorFactory.Create(uiDocument.Document);
        foreach (IElement element in collector.OfClass(typeof(IView)))
        {
            IView view = (IView)element;
            if (predicate(view))
            {
                result = view;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Example: "A101 - Floor Plan" gives "Floor Plan". Because the prefix match is lazy, "A - B -
    /// C" gives "B - C". A name with no " - " comes back unchanged.
    /// </summary>
    public string GetRevitViewNameForCloudViewableName(string cloudViewableName)
    {
        Match match = SheetNumberPrefixRegex.Match(cloudViewableName);
        if (match.Success)
        {
            return match.Groups[1].Value;
        }
        return cloudViewableName;
    }

    /// <summary>
    /// Group 1 captures everything after the first " - ".
    /// </summary>
    private static readonly Regex SheetNumberPrefixRegex = new Regex("^.*? - (.*)$");
}
