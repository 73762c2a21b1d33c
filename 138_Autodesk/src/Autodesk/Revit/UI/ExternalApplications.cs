/*
 * Wraps a native container of external applications in a managed collection that offers indexed
 * access and forward and reverse enumeration. ExternalApplicationArray holds the raw container
 * pointer, and its indexer reads element slots straight from that pointer. ForwardIterator and
 * ReverseIterator each build a new iterator object bound to the array. Iterators reach native
 * memory only through the array's container() method, and each subclass owns one native iterator
 * pointer that starts null and is freed by deleteIterator. Most members call GC.KeepAlive(this)
 * after touching native memory, so the wrapper cannot be finalized while a raw pointer taken from
 * it is still in use.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Container with the external application pointers.
    /// </summary>
    public partial class ExternalApplicationArray : APIObject, System.Collections.IEnumerable
    {
        /// <summary>
        /// Raw address of the native container. The indexer and the reverse iterator read the first
        /// 8 bytes at this address as the start address of the element slots.
        /// </summary>
        private unsafe awt* m_pContainer; //!< Reference to the native container
        /// <summary>
        /// Read-only flag, false for a newly created array.
        /// </summary>
        private bool m_isReadOnly = false; //!< boolean which stores collection's read-only property value

        /// <summary>
        /// Managed cleanup runs only on explicit disposal. The base Dispose sits in a finally
        /// block, so it still runs if ReleaseManaged throws. The finalizer path goes straight to
        /// the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseManaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void ReleaseManaged()
        {
        }

        /// <summary>
        /// Clears the container.
        /// </summary>
        public virtual void Clear()
        {
            unsafe
            {
                // The read-only check comes first, so a read-only array throws
                // InvalidOperationException before the native container is touched.
                if (IsReadOnly)
                {
                    System.String message = "Collection is read-only";
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException
                         (new Autodesk.Revit.Exceptions.FunctionId
                            ("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Externals\\APIExternalApplicationArray.cpp",
                             25,
                             "Autodesk::Revit::UI::ExternalApplicationArray::Clear"),
                              message);
                }
                Module1.ogs(container());
            }
            // Keeps this wrapper reachable until the native call has returned, so its finalizer
            // cannot run while the container pointer is still in use.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns external application iterator which iterate in a forward direction.
        /// </summary>
        public virtual ExternalApplicationArrayIterator ForwardIterator()
        {
            // Each call returns a new iterator object, so separate enumerations do not share a
            // position.
            return new ExternalApplicationArrayIteratorForward(this);
        }

        /// <summary>
        /// Returns external application iterator which iterate in the backward direction.
        /// </summary>
        public virtual ExternalApplicationArrayIterator ReverseIterator()
        {
            return new ExternalApplicationArrayIteratorReverse(this);
        }

        /// <summary>
        /// Returns external application iterator which iterate in a forward direction.
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            // foreach over the array goes through this method, so it walks in forward order.
            return ForwardIterator();
        }

        /// <summary>
        /// The iterator classes have no other route to the native data than this raw pointer.
        /// </summary>
        internal unsafe awt* container()
        {
            return m_pContainer;
        }

        /// <summary>
        /// Returns an element at the specified index.
        /// </summary>
        /// <param name="index">Index of an element to return.</param>
        /// <returns>The element at the specified index.</returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">May be thrown when index less than 0 or index more than or equal to Size.</exception>
        public virtual unsafe Autodesk.Revit.UI.IExternalApplication this[int index]
        {
            get
            {
                // Valid indices run from 0 to Size - 1. With Size 3, both -1 and 3 fall through to
                // the ArgumentException below.
                if (index >= 0 && index < this.Size)
                {
                    awt* nativeContainer = container();
                    // Each element takes an 8-byte slot after the start address stored in the
                    // container, so index 2 with start address A reads the slot at A + 16. The as
                    // cast gives null rather than throwing when Module1.oha returns something that
                    // is not an IExternalApplication.
                    Autodesk.Revit.UI.IExternalApplication application = Module1.oha
                        (index * 8L + *(long*)nativeContainer) as Autodesk.Revit.UI.IExternalApplication;
                    System.GC.KeepAlive(this);
                    return application;
                }
                else
                {
                    System.String paramName = "index";
                    System.String message = "The index is outside of the range of permitted values for this collection.";
                    throw new Autodesk.Revit.Exceptions.ArgumentException
                         (new Autodesk.Revit.Exceptions.FunctionId
                            ("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Externals\\APIExternalApplicationArray.cpp",
                             25,
                             "Autodesk::Revit::UI::ExternalApplicationArray::Item::get"),
                              message,
                               paramName);
                }
            }
        }
    }
    /// <summary>
    /// Represents an iterator for the external apps.
    /// </summary>
    public abstract partial class ExternalApplicationArrayIterator : APIObject, IEnumerator
    {
        /// <summary>
        /// The managed array this iterator walks. Holding it keeps the array, and with it the
        /// native container pointer, reachable for as long as the iterator lives.
        /// </summary>
        private ExternalApplicationArray m_pContainer; //!< Reference to the container which the iterator belongs

        /// <summary>
        /// Subclasses own the native iterator, and Current and Reset are written only in terms of
        /// these hooks.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private protected abstract bool hasIterator();

        private protected abstract void newIterator();

        private protected abstract void deleteIterator();

        [return: MarshalAs(UnmanagedType.U1)]
        private protected abstract bool incrementIterator();

        private protected abstract Autodesk.Revit.UI.IExternalApplication fromIterator();

        /// <summary>
        /// Uses the same order as the array: the subclass hook runs first, and base cleanup is
        /// guaranteed by the finally block.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseManaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void ReleaseManaged()
        {
        }

        #region IEnumerator Members

        /// <summary>
        /// The current value of the enumeration object.
        /// </summary>
        /// <returns>Returns the current value of the enumeration object.</returns>
        /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">May be thrown when the iterator is not initialized.</exception>
        public virtual Object Current
        {
            get
            {
                // When there is no native iterator there is no current element. Current then
                // throws InvalidOperationException with an empty message rather than returning
                // null.
                if (hasIterator())
                {
                    return this.fromIterator();
                }
                else
                {
                    System.String __fname = "Autodesk::Revit::UI::ExternalApplicationArrayIterator::Current::get";
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException
                         (new Autodesk.Revit.Exceptions.FunctionId
                            ("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Externals\\APIExternalApplicationArray.cpp",
                             25, __fname),
                               string.Empty);
                }
            }
        }

        /// <summary>
        /// Resets the iterator state. It's required before passing through the collection again.
        /// </summary>
        public virtual void Reset()
        {
            // Frees any native iterator so the next pass starts fresh. Calling Reset when none
            // exists does nothing.
            if (hasIterator())
            {
                deleteIterator();
            }
        }

        #endregion

        /// <summary>
        /// Fetches the pointer through the array on every call rather than caching it in the
        /// iterator.
        /// </summary>
        private protected unsafe awt* container()
        {
            awt* container = m_pContainer.container();
            System.GC.KeepAlive(this);
            return container;
        }
    }
    /// <summary>
    /// Represents an iterator for the external apps. It iterates to the forward direction.
    /// </summary>
    internal partial class ExternalApplicationArrayIteratorForward : ExternalApplicationArrayIterator
    {
        /// <summary>
        /// Null until a native iterator is created. deleteIterator frees it and sets it back to
        /// null.
        /// </summary>
        private unsafe std70.bfq* m_pIterator; //!< Reference to the native external app iterator

        internal unsafe ExternalApplicationArrayIteratorForward
             (Autodesk.Revit.UI.ExternalApplicationArray pContainer) : base(pContainer)
        { m_pIterator = null; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseManaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void ReleaseManaged()
        {
        }

        private protected override unsafe void deleteIterator()
        {
            if (hasIterator())
            {
                // Releases the native iterator and then clears the field, so the field no longer
                // holds the freed address.
                Module1.delete((void*)m_pIterator, 8ul);
                m_pIterator = null;
            }
        }
    }
    /// <summary>
    /// Represents an iterator for the external apps. It iterates to the backward direction.
    /// </summary>
    internal partial class ExternalApplicationArrayIteratorReverse : ExternalApplicationArrayIterator
    {
        /// <summary>
        /// Reverse-direction counterpart of the forward iterator's pointer, also null until a
        /// native iterator is created.
        /// </summary>
        private unsafe std.bfr* m_pIterator; //!< Reference to the native external app iterator

        internal unsafe ExternalApplicationArrayIteratorReverse
             (Autodesk.Revit.UI.ExternalApplicationArray pContainer) : base(pContainer)
        { m_pIterator = null; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseManaged();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private void ReleaseManaged()
        {
        }

        private protected override unsafe void deleteIterator()
        {
            if (hasIterator())
            {
                Module1.delete
                     ((void*)m_pIterator, 8ul);
                m_pIterator = null;
            }
        }

        private protected override unsafe Autodesk.Revit.UI.IExternalApplication fromIterator()
        {
            // Reading without a native iterator throws, which matches the check in Current.
            if (!hasIterator())
            {
                System.String functionName = "Autodesk::Revit::UI::ExternalApplicationArrayIteratorReverse::fromIterator";
                throw new Autodesk.Revit.Exceptions.InvalidOperationException
                     (new Autodesk.Revit.Exceptions.FunctionId
                        ("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Externals\\APIExternalApplicationArray.cpp",
                         25,
                         functionName),
                           string.Empty);
            }
            else
            {
                std.bfr* iterator = m_pIterator;
                // Compares the iterator's stored position with the container's start address. When
                // the two are equal, the read is refused with InvalidOperationException instead of
                // dereferencing.
                long first = *(long*)container();
                if (*(long*)iterator == first)
                {
                    System.String functionName =
                        "Autodesk::Revit::UI::ExternalApplicationArrayIteratorReverse::fromIterator";
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException
                        (new Autodesk.Revit.Exceptions.FunctionId
                         ("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Externals\\APIExternalApplicationArray.cpp",
                          25,
                          functionName),
                            string.Empty);
                }
                else
                {
                    // The as cast gives null, not an exception, when the value is not an
                    // IExternalApplication. KeepAlive holds this iterator until the read is done.
                    Autodesk.Revit.UI.IExternalApplication application = Module1.oha
                        ((chm*)Module1.ogk(iterator)) as Autodesk.Revit.UI.IExternalApplication;
                    System.GC.KeepAlive(this);
                    return application;
                }
            }
        }
    }
}
