/*
 * Wraps Revit's UI selection. It sets the selected elements from wrapped ids and runs interactive
 * picks, translating the object type, the filter and the resulting reference between wrapper and
 * Revit types. Each TryPickObject overload calls the matching PickObject and turns a user
 * cancellation into a false return instead of an exception.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.API.Wrappers.Extensions;
using Autodesk.Revit.API.Wrappers.Helpers;
using Autodesk.Revit.UI.Selection;
using RevitException = Autodesk.Revit.Exceptions;
using RevitApi = Autodesk.Revit.UI;

namespace Autodesk.Revit.APIUI.Wrappers.Selection.Impl
{
    /// <summary>
    /// The Revit implementation of the ISelection wrapper.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SelectionAdapter : RevitAdapter<RevitApi.Selection.Selection>, ISelection
    {
        /// <summary>
        /// Creates a new instance of the SelectionAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public SelectionAdapter(RevitApi.Selection.Selection instance)
            : base(instance)
        {
        }

        /// <inheritdoc/>
        public void SetElementIds(ICollection<IElementId> elementIds)
        {
            // Converts the wrapped ids into a collection of Revit ElementIds before Revit sets the
            // selection from them.
            var ids = elementIds.ToRevit<IElementId, Autodesk.Revit.DB.ElementId>();
            Instance.SetElementIds(ids);
        }

        /// <inheritdoc/>
        public IReference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            // EnumConverter maps the wrapper ObjectType onto Revit's ObjectType.
            var type = EnumConverter.Convert<ObjectType, RevitApi.Selection.ObjectType>(objectType);
            // Revit calls the filter with Revit elements and references, and the In adapter wraps
            // each one before asking the caller's filter. Its constructor also checks that the
            // filter is not null.
            var filterWrapper = new SelectionFilterAdapterIn(selectionFilter);
            var result = Instance.PickObject(type, filterWrapper, statusPrompt);
            return new ReferenceAdapter(result);
        }

        /// <inheritdoc/>
        public IReference PickObject(ObjectType objectType, string statusPrompt)
        {
            var type = EnumConverter.Convert<ObjectType, RevitApi.Selection.ObjectType>(objectType);
            var result = Instance.PickObject(type, statusPrompt);
            return new ReferenceAdapter(result);
        }

        /// <inheritdoc/>
        public bool TryPickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt, out IReference reference)
        {
            // The out parameter must be assigned before the try, so a cancelled pick leaves the
            // caller with null.
            reference = null;
            try
            {
                // Reuses PickObject so that the conversions live in one place.
                reference = PickObject(objectType, selectionFilter, statusPrompt);
                return true;
            }
            catch (RevitException.OperationCanceledException)
            {
                // Only OperationCanceledException becomes false; any other exception from the pick
                // propagates to the caller.
                return false;
            }
        }

        /// <inheritdoc/>
        public bool TryPickObject(ObjectType objectType, string statusPrompt, out IReference reference)
        {
            // As above, this runs before the try so that reference is null whenever false is
            // returned.
            reference = null;
            try
            {
                reference = PickObject(objectType, statusPrompt);
                return true;
            }
            catch (RevitException.OperationCanceledException)
            {
                return false;
            }
        }
    }
}
