/*
 * Wraps four kinds of native rebar update data (handles, handle names, update curves and curves)
 * in disposable managed proxies, each paired with a weak handle type that holds a native link to a
 * borrowed object. A proxy either owns its native pointer in m_pOwnedObject or reaches a borrowed
 * one through its weak handle. getValidObject prefers the owned pointer and throws
 * InvalidObjectExceptionProxy when neither source gives an object. Explicit Dispose frees an owned
 * object directly and then disposes the weak handle, while the finalizer path branches on
 * Module1.ojr and Module1.ojq before freeing. Until assign runs, a weak handle's isValid reports
 * false.
 */
#pragma warning disable 1591

using System;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.Structure
{
    /// <summary>
    /// Owned-or-borrowed proxy; the other three data proxies in this file follow the same pattern,
    /// each with its own native type and weak handle.
    /// </summary>
    internal class RebarHandlesDataProxy : IDisposable
    {
        /// <summary>
        /// Created in every constructor, even for owned objects, so Dispose(true) always has a
        /// handle to dispose; it is linked to a native object only when owned is false.
        /// </summary>
        protected readonly Autodesk.Revit.RebarHandlesWeakHandle m_wpRefObject;

        /// <summary>
        /// Non-null only for an owned object, and set to null once released, so a second release
        /// finds null and does nothing.
        /// </summary>
        protected unsafe global::RebarHandlesData* m_pOwnedObject;
        /// <summary>
        /// An owned object is freed by this proxy; a borrowed one is reached only through the weak link.
        /// </summary>
        internal unsafe RebarHandlesDataProxy(global::RebarHandlesData* @object, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
        {
            m_wpRefObject = new Autodesk.Revit.RebarHandlesWeakHandle();
            // With owned true and a null pointer, m_pOwnedObject stays null and the weak handle is
            // never linked, so IsValidObject reports false.
            if (owned) m_pOwnedObject = @object;
            else m_wpRefObject.assign(@object);
        }

        /// <summary>
        /// Frees only an owned object; a borrowed one is left alone because m_pOwnedObject is null.
        /// On the explicit path the object goes through Module1.muz and then Module1.delete. On the
        /// finalizer path it is passed to Module1.knc when Module1.ojr is non-null, otherwise it is
        /// freed as on the explicit path only when Module1.ojq is true, and in any other case it is
        /// not freed here.
        /// </summary>
        internal unsafe virtual void ReleaseUnmanagedResources([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            global::RebarHandlesData* revitObjectPtr = m_pOwnedObject;
            if (revitObjectPtr != null)
            {
                if (disposing)
                {
                    var objectToDelete = revitObjectPtr;
                    Module1.muz(objectToDelete);
                    Module1.delete(objectToDelete, 40UL);
                }
                else
                {
                    // On this path the object is not deleted by this method while Module1.ojr
                    // returns non-null; Module1.ojr is called a second time to supply the argument
                    // to Module1.mdq.
                    if (Module1.ojr() != null)
                    {
                        // hospice, the result of Module1.mdq, is passed together with the owned
                        // pointer to Module1.knc.
                        var hospice = Module1.mdq(Module1.ojr());
                        revitObjectPtr = m_pOwnedObject;
                        Module1.knc(hospice, revitObjectPtr);
                    }
                    else if (Module1.ojq())
                    {
                        revitObjectPtr = m_pOwnedObject;
                        var objectToDelete = revitObjectPtr;
                        if (objectToDelete != null)
                        {
                            Module1.muz(objectToDelete);
                            Module1.delete(objectToDelete, 40UL);
                        }
                    }
                }
                // Cleared on every branch once the pointer was non-null, including when neither
                // ojr nor ojq applies, so a later call finds null and does nothing.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// Runs only if Dispose() was not called, since Dispose suppresses finalization; it takes
        /// the false path, which leaves the weak handle to its own finalizer.
        /// </summary>
        ~RebarHandlesDataProxy()
        {
            Dispose(false);
        }

        /// <summary>
        /// An owned pointer counts as valid without any native check; a borrowed one is valid only
        /// while its link still leads to an object.
        /// </summary>
        public unsafe bool IsValidObject
        {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                bool result;
                if (m_pOwnedObject != null) result = true;
                else result = m_wpRefObject.isValid();
                // Keeps this proxy, and so its finalizer, from being collected before the fields
                // have been read in this method.
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Takes the owned pointer first, else the weak handle's result; a null from either source
        /// ends in InvalidObjectExceptionProxy, so callers never receive null from this method.
        /// </summary>
        protected unsafe global::RebarHandlesData* getValidObject()
        {
            global::RebarHandlesData* validPtr;
            var localPtr = m_pOwnedObject;
            if (localPtr != null) validPtr = localPtr;
            else validPtr = m_wpRefObject.getValidPtr();
            if (validPtr == null) throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarUpdateServiceDataProxy.cpp", 202, "Autodesk::Revit::Proxy::DB::Structure::RebarHandlesDataProxy::getValidObject"), "Cannot access disposed object of type RebarHandlesData.");
            GC.KeepAlive(this);
            return validPtr;
        }

        /// <summary>
        /// Typed accessor for code that needs the raw native pointer; it carries the same
        /// throw-on-invalid rule as getValidObject.
        /// </summary>
        internal unsafe global::RebarHandlesData* getNativeObjectAsRebarHandlesData()
        {
            return getValidObject();
        }

        /// <summary>
        /// The explicit path disposes the weak handle in a finally, so its native link is deleted
        /// even if releasing the owned object throws; the finalizer path does not touch
        /// m_wpRefObject, which has its own finalizer.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        /// <summary>
        /// Releases first, then suppresses finalization so the finalizer cannot run a second
        /// release; KeepAlive keeps this object alive until both steps are done.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Same owned-or-borrowed pattern as RebarHandlesDataProxy, for RebarHandleNameData.
    /// </summary>
    internal class RebarHandleNameDataProxy : IDisposable
    {
        protected readonly Autodesk.Revit.RebarHandleNameWeakHandle m_wpRefObject;

        protected unsafe global::RebarHandleNameData* m_pOwnedObject;
        /// <summary>
        /// An owned object is freed by this proxy; a borrowed one is reached only through the weak link.
        /// </summary>
        internal unsafe RebarHandleNameDataProxy(global::RebarHandleNameData* @object, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
        {
            m_wpRefObject = new Autodesk.Revit.RebarHandleNameWeakHandle();
            if (owned) m_pOwnedObject = @object;
            else m_wpRefObject.assign(@object);
        }

        /// <summary>
        /// Releases only an owned pointer; Module1.mus comes before Module1.delete both on the
        /// explicit path and on the Module1.ojq path, while the Module1.ojr path passes the pointer
        /// to Module1.kne instead.
        /// </summary>
        internal unsafe virtual void ReleaseUnmanagedResources([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            global::RebarHandleNameData* revitObjectPtr = m_pOwnedObject;
            if (revitObjectPtr != null)
            {
                if (disposing)
                {
                    var objectToDelete = revitObjectPtr;
                    Module1.mus(objectToDelete);
                    Module1.delete(objectToDelete, 40UL);
                }
                else
                {
                    if (Module1.ojr() != null)
                    {
                        var hospice = Module1.mdq(Module1.ojr());
                        revitObjectPtr = m_pOwnedObject;
                        Module1.kne(hospice, revitObjectPtr);
                    }
                    else if (Module1.ojq())
                    {
                        revitObjectPtr = m_pOwnedObject;
                        var objectToDelete = revitObjectPtr;
                        if (objectToDelete != null)
                        {
                            Module1.mus(objectToDelete);
                            Module1.delete(objectToDelete, 40UL);
                        }
                    }
                }
                // As above, clearing the field makes a repeated Dispose call do nothing.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// Takes the finalizer branch of ReleaseUnmanagedResources and leaves m_wpRefObject to its
        /// own finalizer.
        /// </summary>
        ~RebarHandleNameDataProxy()
        {
            Dispose(false);
        }

        /// <summary>
        /// True for any owned pointer, otherwise only while the weak link still resolves.
        /// </summary>
        public unsafe bool IsValidObject
        {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                bool result;
                if (m_pOwnedObject != null) result = true;
                else result = m_wpRefObject.isValid();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Throws, naming RebarHandleNameData in the message, when neither the owned pointer nor
        /// the weak link gives an object.
        /// </summary>
        protected unsafe global::RebarHandleNameData* getValidObject()
        {
            global::RebarHandleNameData* validPtr;
            var localPtr = m_pOwnedObject;
            if (localPtr != null) validPtr = localPtr;
            else validPtr = m_wpRefObject.getValidPtr();
            if (validPtr == null) throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarUpdateServiceDataProxy.cpp", 301, "Autodesk::Revit::Proxy::DB::Structure::RebarHandleNameDataProxy::getValidObject"), "Cannot access disposed object of type RebarHandleNameData.");
            GC.KeepAlive(this);
            return validPtr;
        }

        internal unsafe global::RebarHandleNameData* getNativeObjectAsRebarHandleNameData()
        {
            return getValidObject();
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal partial class RebarUpdateCurvesDataProxy : IDisposable
    {
        /// <summary>
        /// Weak handle for a borrowed RebarUpdateCurvesData; it is created even for owned objects
        /// so Dispose(true) always has a handle to dispose.
        /// </summary>
        protected readonly Autodesk.Revit.RebarUpdateCurvesWeakHandle m_wpRefObject;

        protected unsafe global::RebarUpdateCurvesData* m_pOwnedObject;
        /// <summary>
        /// An owned object is freed by this proxy; a borrowed one is reached only through the weak link.
        /// </summary>
        internal unsafe RebarUpdateCurvesDataProxy(global::RebarUpdateCurvesData* @object, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
        {
            m_wpRefObject = new Autodesk.Revit.RebarUpdateCurvesWeakHandle();
            if (owned) m_pOwnedObject = @object;
            else m_wpRefObject.assign(@object);
        }

        ~RebarUpdateCurvesDataProxy()
        {
            Dispose(false);
        }

        /// <summary>
        /// Example: a proxy built with owned false over a live object reports true; once
        /// Module1.mof on its link returns null, it reports false.
        /// </summary>
        public unsafe bool IsValidObject
        {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                bool result;
                if (m_pOwnedObject != null) result = true;
                else result = m_wpRefObject.isValid();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Same lookup order as the other proxies: owned pointer, then weak link, then throw.
        /// </summary>
        protected unsafe global::RebarUpdateCurvesData* getValidObject()
        {
            global::RebarUpdateCurvesData* validPtr;
            var localPtr = m_pOwnedObject;
            if (localPtr != null) validPtr = localPtr;
            else validPtr = m_wpRefObject.getValidPtr();
            if (validPtr == null) throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarUpdateServiceDataProxy.cpp", 1231, "Autodesk::Revit::Proxy::DB::Structure::RebarUpdateCurvesDataProxy::getValidObject"), "Cannot access disposed object of type RebarUpdateCurvesData.");
            GC.KeepAlive(this);
            return validPtr;
        }

        internal unsafe global::RebarUpdateCurvesData* getNativeObjectAsRebarUpdateCurvesData()
        {
            return getValidObject();
        }
        
        /// <summary>
        /// Same order as the other data proxies: release the native object, then dispose the weak
        /// handle in a finally.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal partial class RebarCurvesDataProxy : IDisposable
    {
        /// <summary>
        /// As above, for RebarCurvesData; the constructor sets only one of the two sources, either
        /// the owned pointer or the weak link.
        /// </summary>
        protected readonly Autodesk.Revit.RebarCurvesWeakHandle m_wpRefObject;

        protected unsafe global::RebarCurvesData* m_pOwnedObject;
        /// <summary>
        /// An owned object is freed by this proxy; a borrowed one is reached only through the weak link.
        /// </summary>
        internal unsafe RebarCurvesDataProxy(global::RebarCurvesData* @object, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
        {
            m_wpRefObject = new Autodesk.Revit.RebarCurvesWeakHandle();
            if (owned) m_pOwnedObject = @object;
            else m_wpRefObject.assign(@object);
        }

        ~RebarCurvesDataProxy()
        {
            Dispose(false);
        }

        public unsafe bool IsValidObject
        {
            [return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                bool result;
                if (m_pOwnedObject != null) result = true;
                else result = m_wpRefObject.isValid();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Example: a proxy built with owned true returns m_pOwnedObject without touching the weak
        /// handle, which was never linked.
        /// </summary>
        protected unsafe global::RebarCurvesData* getValidObject()
        {
            global::RebarCurvesData* validPtr;
            var localPtr = m_pOwnedObject;
            if (localPtr != null) validPtr = localPtr;
            else validPtr = m_wpRefObject.getValidPtr();
            if (validPtr == null) throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\gensrc\\APIRebarUpdateServiceDataProxy.cpp", 1462, "Autodesk::Revit::Proxy::DB::Structure::RebarCurvesDataProxy::getValidObject"), "Cannot access disposed object of type RebarCurvesData.");
            GC.KeepAlive(this);
            return validPtr;
        }

        internal unsafe global::RebarCurvesData* getNativeObjectAsRebarCurvesData()
        {
            return getValidObject();
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    m_wpRefObject.Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(false);
            }
        }

        /// <summary>
        /// Same release, suppress-finalize and keep-alive order as the other proxies.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit
{
    /// <summary>
    /// Holds a heap-allocated native link in m_weakPtr that follows a RebarHandlesData object
    /// without owning it; the weak handle types below repeat this shape and differ in their native
    /// types and in the Module1 function that deletes the link.
    /// </summary>
    internal class RebarHandlesWeakHandle : IDisposable
    {
        /// <summary>
        /// Null until assign runs, and null again after deleteWeakPointer.
        /// </summary>
        private unsafe global::RebarHandlesWeakPointer* m_weakPtr;

        /// <summary>
        /// Validates the link, follows it with Module1.mof, then validates the result; the data
        /// proxies check the returned pointer for null and throw their own exception.
        /// </summary>
        internal unsafe global::RebarHandlesData* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            global::RebarHandlesData* validPtr = (global::RebarHandlesData*)Module1.mof((global::ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(validPtr);
            GC.KeepAlive(this);
            return validPtr;
        }

        /// <summary>
        /// Drops any earlier link, then binds a new 8-byte native link to pObject.
        /// </summary>
        internal unsafe void assign(global::RebarHandlesData* pObject)
        {
            deleteWeakPointer();
            global::RebarHandlesWeakPointer* pWeakPtr = (global::RebarHandlesWeakPointer*)Module1.@new(8ul);
            // The result of Module1.mom for pObject is passed with the new link to Module1.mon;
            // m_weakPtr is set last, so it only ever holds a link that has been bound.
            Module1.mon((global::ProxyLink*)pWeakPtr, Module1.mom((global::ReferenceableClass*)pObject));
            m_weakPtr = pWeakPtr;
        }

        /// <summary>
        /// True while the link exists and still leads to a native object.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe bool isValid()
        {
            // With no link, the short-circuit skips Module1.mof entirely and the result is false.
            bool valid = m_weakPtr != null && Module1.mof((global::ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return valid;
        }

        /// <summary>
        /// The finally clears m_weakPtr even if Module1.jvg throws, so the same link is never
        /// passed to Module1.jvg twice.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                global::RebarHandlesWeakPointer* weakPtr = m_weakPtr;
                if (weakPtr != null)
                {
                    Module1.jvg(weakPtr, 1u);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        /// <summary>
        /// Runs only when Dispose() was not called, and deletes the link the same way as explicit
        /// disposal.
        /// </summary>
        ~RebarHandlesWeakHandle()
        {
            Dispose(false);
        }

        /// <summary>
        /// Explicit and finalizer disposal both just delete the link; the disposing flag has no
        /// effect on the outcome.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            deleteWeakPointer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Same as RebarHandlesWeakHandle, for RebarHandleNameData, deleting the link through
    /// Module1.jvf.
    /// </summary>
    internal class RebarHandleNameWeakHandle : IDisposable
    {
        private unsafe global::RebarHandleNameWeakPointer* m_weakPtr;

        internal unsafe global::RebarHandleNameData* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            global::RebarHandleNameData* validPtr = (global::RebarHandleNameData*)Module1.mof((global::ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(validPtr);
            GC.KeepAlive(this);
            return validPtr;
        }

        /// <summary>
        /// Drops any earlier link, then binds a new 8-byte native link to pObject.
        /// </summary>
        internal unsafe void assign(global::RebarHandleNameData* pObject)
        {
            deleteWeakPointer();
            global::RebarHandleNameWeakPointer* pWeakPtr = (global::RebarHandleNameWeakPointer*)Module1.@new(8ul);
            Module1.mon((global::ProxyLink*)pWeakPtr, Module1.mom((global::ReferenceableClass*)pObject));
            m_weakPtr = pWeakPtr;
        }

        /// <summary>
        /// True while the link exists and still leads to a native object.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe bool isValid()
        {
            bool valid = m_weakPtr != null && Module1.mof((global::ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return valid;
        }

        /// <summary>
        /// Clears the field in a finally, so each link reaches Module1.jvf at most once.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                global::RebarHandleNameWeakPointer* weakPtr = m_weakPtr;
                if (weakPtr != null)
                {
                    Module1.jvf(weakPtr, 1u);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        ~RebarHandleNameWeakHandle()
        {
            Dispose(false);
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            deleteWeakPointer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Same pattern, for RebarUpdateCurvesData, deleting the link through Module1.jve.
    /// </summary>
    internal class RebarUpdateCurvesWeakHandle : IDisposable
    {
        private unsafe global::RebarUpdateCurvesWeakPointer* m_weakPtr;

        internal unsafe global::RebarUpdateCurvesData* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            global::RebarUpdateCurvesData* validPtr = (global::RebarUpdateCurvesData*)Module1.mof((global::ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(validPtr);
            GC.KeepAlive(this);
            return validPtr;
        }

        /// <summary>
        /// Drops any earlier link, then binds a new 8-byte native link to pObject.
        /// </summary>
        internal unsafe void assign(global::RebarUpdateCurvesData* pObject)
        {
            deleteWeakPointer();
            global::RebarUpdateCurvesWeakPointer* pWeakPtr = (global::RebarUpdateCurvesWeakPointer*)Module1.@new(8ul);
            Module1.mon((global::ProxyLink*)pWeakPtr, Module1.mom((global::ReferenceableClass*)pObject));
            m_weakPtr = pWeakPtr;
        }

        /// <summary>
        /// True while the link exists and still leads to a native object.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe bool isValid()
        {
            bool valid = m_weakPtr != null && Module1.mof((global::ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return valid;
        }

        private unsafe void deleteWeakPointer()
        {
            try
            {
                global::RebarUpdateCurvesWeakPointer* weakPtr = m_weakPtr;
                if (weakPtr != null)
                {
                    Module1.jve(weakPtr, 1u);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        ~RebarUpdateCurvesWeakHandle()
        {
            Dispose(false);
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            deleteWeakPointer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Same pattern, for RebarCurvesData, deleting the link through Module1.jvd.
    /// </summary>
    internal class RebarCurvesWeakHandle : IDisposable
    {
        private unsafe global::RebarCurvesWeakPointer* m_weakPtr;

        internal unsafe global::RebarCurvesData* getValidPtr()
        {
            Module1.validateManagedInstance(m_weakPtr);
            global::RebarCurvesData* validPtr = (global::RebarCurvesData*)Module1.mof((global::ProxyLink*)m_weakPtr);
            Module1.validateNativeInstance(validPtr);
            GC.KeepAlive(this);
            return validPtr;
        }

        /// <summary>
        /// Drops any earlier link, then binds a new 8-byte native link to pObject.
        /// </summary>
        internal unsafe void assign(global::RebarCurvesData* pObject)
        {
            deleteWeakPointer();
            global::RebarCurvesWeakPointer* pWeakPtr = (global::RebarCurvesWeakPointer*)Module1.@new(8ul);
            Module1.mon((global::ProxyLink*)pWeakPtr, Module1.mom((global::ReferenceableClass*)pObject));
            m_weakPtr = pWeakPtr;
        }

        /// <summary>
        /// True while the link exists and still leads to a native object.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal unsafe bool isValid()
        {
            bool valid = m_weakPtr != null && Module1.mof((global::ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return valid;
        }

        private unsafe void deleteWeakPointer()
        {
            try
            {
                global::RebarCurvesWeakPointer* weakPtr = m_weakPtr;
                if (weakPtr != null)
                {
                    Module1.jvd(weakPtr, 1u);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        ~RebarCurvesWeakHandle()
        {
            Dispose(false);
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            deleteWeakPointer();
        }

        /// <summary>
        /// A second call does nothing, because deleteWeakPointer finds the link pointer already
        /// null.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
#pragma warning restore 1591
