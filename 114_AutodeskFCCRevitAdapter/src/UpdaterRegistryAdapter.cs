/*
 * Implements the abstract updater registry by checking each abstract argument against its adapter
 * class, unwrapping the native Revit object it holds, and forwarding the call to Revit's static
 * UpdaterRegistry. Ids returned by CreateUpdaterId are UpdaterIdAdapter instances, which is the
 * only id type UnregisterUpdater and AddTrigger accept.
 */
using System;
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB;
using RADB = Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    public class UpdaterRegistryAdapter : IUpdaterRegistry
    {
        public IUpdaterId CreateUpdaterId(IAddInId addInId, Guid guid)
        {
            // Only an AddInIdAdapter can be unwrapped. Any other implementation, including null,
            // fails the pattern match and throws.
            if (!(addInId is AddInIdAdapter adapter))
                throw new Autodesk.Revit.Exceptions.ArgumentException("addInId must be an AddInIdAdapter", nameof(addInId));

            // The native id pairs the add-in's native id with the given Guid. Callers must keep
            // the returned wrapper, because triggers and unregistering need it.
            var nativeUpdaterId = new UpdaterId(adapter.NativeId, guid);
            return new UpdaterIdAdapter(nativeUpdaterId);
        }

        public void RegisterUpdater(Autodesk.FCC.Abstractions.IUpdater updater, IDocument document, bool isOptional)
        {
            if (!(document is DocumentAdapter docAdapter))
                throw new Autodesk.Revit.Exceptions.ArgumentException("document must be a DocumentAdapter", nameof(document));

            // A new UpdaterShim wraps the abstract updater so Revit can call it back as a native
            // IUpdater. The shim casts the updater's id to UpdaterIdAdapter, so that id must come
            // from CreateUpdaterId.
            UpdaterRegistry.RegisterUpdater(new UpdaterShim(updater), docAdapter.NativeDocument, isOptional);
        }

        public void UnregisterUpdater(IUpdaterId updaterId, IDocument document)
        {
            if (!(updaterId is UpdaterIdAdapter nativeUid))
                throw new Autodesk.Revit.Exceptions.ArgumentException("updaterId must be an UpdaterIdAdapter", nameof(updaterId));

            UpdaterRegistry.UnregisterUpdater(nativeUid.NativeId);
        }

        public void AddTrigger(IUpdaterId updaterId, IDocument document, IElementFilter filter, IChangeType changeType)
        {
            // All four arguments must be this library's adapters. Each check throws before Revit
            // is called, so a mismatch adds no trigger.
            if (!(updaterId is UpdaterIdAdapter nativeUid))
                throw new Autodesk.Revit.Exceptions.ArgumentException("updaterId must be an UpdaterIdAdapter", nameof(updaterId));
            if (!(document is DocumentAdapter docAdapter))
                throw new Autodesk.Revit.Exceptions.ArgumentException("document must be a DocumentAdapter", nameof(document));
            if (!(filter is ElementFilterAdapter filterAdapter))
                throw new Autodesk.Revit.Exceptions.ArgumentException("filter must be an ElementFilterAdapter", nameof(filter));
            if (!(changeType is ChangeTypeAdapter changeTypeAdapter))
                throw new Autodesk.Revit.Exceptions.ArgumentException("changeType must be a ChangeTypeAdapter", nameof(changeType));

            UpdaterRegistry.AddTrigger(nativeUid.NativeId, docAdapter.NativeDocument, filterAdapter.NativeFilter, changeTypeAdapter.NativeChangeType);
        }
    }
}
