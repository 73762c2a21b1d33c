using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public partial class Selection
    {
        /// <summary>
        /// The ids of the elements selected in the document.
        /// </summary>
        public ICollection<ElementId> GetElementIds()
        {
            List<ElementId> ids = getProxyAsSelectionProxy().SelectedIds.ToList();
            GC.KeepAlive(this);
            return ids;
        }

        /// <summary>
        /// Replaces the selection with the given elements.
        /// </summary>
        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            if (elementIds == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException("elementIds");
            }
            List<ElementId> selected = getProxyAsSelectionProxy().SelectedIds;
            selected.Clear();
            selected.AddRange(elementIds);
            GC.KeepAlive(this);
        }

        /// <summary>Lets the user pick the elements to copy example tags to, with the tag-by-example options shown.</summary>
        public IList<Reference> PickObjectsWithTagByExampleEditor(ISelectionFilter selectionFilter, string statusPrompt, TagByExampleOptions options)
        {
            if (options == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException("options");
            }
            // The targets may lie in linked models: each element that passes is offered as a reference too.
            return PickObjects(ObjectType.LinkedElement, selectionFilter, statusPrompt);
        }

        public IList<Reference> GetReferences()
        {
            Document document = getProxyAsSelectionProxy().Document.Document;
            return getProxyAsSelectionProxy().SelectedIds.Select(id => new Reference(document.GetElement(id))).ToList();
        }

        public void SetReferences(IList<Reference> references)
        {
            if (references == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentNullException("references");
            }
            SetElementIds(references.Select(reference => reference.ElementId).ToList());
        }

        /// <summary>
        /// Picks a point; <paramref name="useSnapSettings"/> tells whether the given snap settings apply.
        /// </summary>
        internal XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt, bool useSnapSettings)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickPoint");
                XYZ point = NativeInterop.PickPoint(NativeInterop.GetModScope(pThis_anchor), useSnapSettings ? snapSettings : ObjectSnapTypes.None, statusPrompt);
                GC.KeepAlive(this);
                return point;
            }
        }

        public PickedBox PickBox(PickBoxStyle style, string statusPrompt)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickBox");
                PickedBox box = new PickedBox(NativeInterop.PickBox(NativeInterop.GetModScope(pThis_anchor), style, statusPrompt));
                GC.KeepAlive(this);
                return box;
            }
        }
    }
}
