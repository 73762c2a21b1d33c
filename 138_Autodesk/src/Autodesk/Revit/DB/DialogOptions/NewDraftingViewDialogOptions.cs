/*
 * Holds the state of the new drafting view dialog. The constructor makes the native proxy through
 * Module1, picks the scale entry for the given view and proposes the first view name not yet used.
 * ValidateAndSave later checks the name and scale the user typed against the document's views.
 */
using Autodesk.Revit.Proxy.DB.DialogOptions;

namespace Autodesk.Revit.DB.DialogOptions
{
    internal class NewDraftingViewDialogOptions : DialogOptionsBase
    {
        internal NewDraftingViewDialogOptions(object proxy)
            : base(proxy as NewDraftingViewDialogOptionsProxy)
        {
        }

        internal NewDraftingViewDialogOptions(Document pADoc, View pDBView, string title, uint helpId, string dialogIdDescriptor)
            : base(global::Module1.CreateNewDraftingViewDialogOptionsProxy(pADoc, pDBView, title, helpId, dialogIdDescriptor))
        {
            m_document = pADoc;
            Title = title;
            DialogIdDescriptor = dialogIdDescriptor;
            // A null view falls back to scale 100, and the found index then picks the scale text,
            // so Scale and ViewScaleIndex start out describing the same entry.
            ViewScaleIndex = ViewScaleList.IndexOf(pDBView?.Scale ?? 100);
            Scale = ViewScaleList.Scales[ViewScaleIndex].ToString();
            // Tries "Drafting 1", "Drafting 2" and so on until no view uses the name. With views
            // named "Drafting 1" and "Drafting 2" the result is "Drafting 3"; with no document it
            // is "Drafting 1".
            for (int i = 1; string.IsNullOrEmpty(Name); i++)
                if (!ViewNameUsed("Drafting " + i)) Name = "Drafting " + i;
        }

        internal enum ErrorType
        {
            None,
            Success,
            ViewNameDuplicate,
            ScaleNotNumericValue
        }

        private readonly Document m_document;

        public string Title { get; set; }

        public string Name { get; set; }

        /// <summary>The scale entered, as text (the denominator of 1 : N).</summary>
        public string Scale { get; set; }

        public int ViewScaleIndex { get; set; }

        public System.Collections.Generic.IList<int> GetViewScales() => ViewScaleList.GetScales();

        public System.Collections.Generic.IList<string> GetViewScaleStrings() => ViewScaleList.GetStrings();

        /// <summary>
        /// Names are compared exactly, case included; with no document every name counts as free.
        /// </summary>
        private bool ViewNameUsed(string name) => m_document != null &&
            System.Linq.Enumerable.Any(new FilteredElementCollector(m_document).OfClass(typeof(View)), v => v.Name == name);

        /// <summary>Checks the entered name and scale: a name used by another view, or a scale that is not a whole number above 0, is refused.</summary>
        public ErrorType ValidateAndSave()
        {
            // A blank or whitespace-only name returns None before the name or scale is checked.
            if (string.IsNullOrWhiteSpace(Name))
                return ErrorType.None;
            if (ViewNameUsed(Name.Trim()))
                return ErrorType.ViewNameDuplicate;
            // "12" passes, while "0", "-5", "1.5" or an empty string give ScaleNotNumericValue.
            if (!int.TryParse(Scale, out int scale) || scale <= 0)
                return ErrorType.ScaleNotNumericValue;
            return ErrorType.Success;
        }

        internal NewDraftingViewDialogOptionsProxy getProxyAsNewDraftingViewDialogOptionsProxy()
        {
            return getProxy() as NewDraftingViewDialogOptionsProxy;
        }
    }
}
