/*
 * Registers updaters per document and attaches triggers that pair an element filter with a change
 * type.
 */
using System;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Registers updaters and their triggers.
    /// </summary>
    public interface IUpdaterRegistry
    {
        /// <summary>
        /// The id joins an add-in id with a Guid and is later passed to unregister or add triggers.
        /// </summary>
        IUpdaterId CreateUpdaterId(IAddInId addInId, Guid guid);

        void RegisterUpdater(IUpdater updater, IDocument document, bool isOptional);

        void UnregisterUpdater(IUpdaterId updaterId, IDocument document);

        void AddTrigger(IUpdaterId updaterId, IDocument document, IElementFilter filter, IChangeType changeType);
    }
}
