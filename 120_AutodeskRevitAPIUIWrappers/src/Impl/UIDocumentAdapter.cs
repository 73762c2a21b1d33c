/*
 * Wraps Revit's UIDocument for IUIDocument, forwards view refresh and update calls, and converts
 * between Revit and wrapper types at each boundary. Views are wrapped through the injected view
 * factory, while Document, Selection and each open UI view get new adapters on every access;
 * nothing is cached here.
 */
#region Namespaces

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.APIUI.Wrappers.Selection;
using Autodesk.Revit.APIUI.Wrappers.Selection.Impl;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    [ExcludeFromCodeCoverage]
    public class UIDocumentAdapter : RevitAdapter<Revit.UI.UIDocument>, IUIDocument
    {
        private readonly IViewFactory _viewFactory;

        public UIDocumentAdapter(Revit.UI.UIDocument instance, IViewFactory viewFactory) : base(instance)
        {
            _viewFactory = viewFactory;
        }

        public IView ActiveView
        {
            get
            {
                var view = Instance.ActiveView;

                // A null active view from Revit is returned as null instead of being passed to the
                // factory.
                if (view == null)
                {
                    return null;
                }

                return _viewFactory.Create(view);
            }
            set
            {
                // Setting null passes null through; otherwise the wrapper is unwrapped with
                // ToRevit to Revit's View.
                var revitView = value != null ? value.ToRevit<Revit.DB.View>() : null;

                Instance.ActiveView = revitView;
            }
        }

        /// <summary>
        /// Builds a new DocumentAdapter on each read, or returns null when Revit has no document.
        /// </summary>
        public IDocument Document => Instance.Document != null ? new DocumentAdapter(Instance.Document) : null;

        public ISelection Selection => new SelectionAdapter(Instance.Selection);


        public IList<IUIView> GetOpenUIViews()
        {
            // Wraps each open UI view in its own UIViewAdapter and copies the result into a new
            // list, so later changes in Revit do not alter its membership.
            return Instance.GetOpenUIViews().Select(x => new UIViewAdapter(x)).Cast<IUIView>().ToList();
        }

        public void RefreshActiveView()
        {
            Instance.RefreshActiveView();
        }

        public void RequestViewChange(IView view)
        {
            // The view is checked by Check.IsNotNull before it is unwrapped and passed to Revit.
            Check.IsNotNull(view, nameof(view));

            Instance.RequestViewChange(view.ToRevit<Revit.DB.View>());
        }

        public void UpdateAllOpenViews()
        {
            Instance.UpdateAllOpenViews();
        }

        public bool IsValidObject => Instance.IsValidObject;
    }
}
