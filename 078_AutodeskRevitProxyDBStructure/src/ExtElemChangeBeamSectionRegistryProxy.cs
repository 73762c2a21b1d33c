/*
 * Wraps native structural and steel objects in managed proxies that hold either an owned native
 * pointer or a weak reference to a native object they do not own. Every access resolves the owned
 * pointer first and falls back to the weak reference, throwing an invalid-object exception when
 * neither yields a pointer. Disposal destroys an owned object at once, while the finalization path
 * hands it to a discarded-objects hospice or destroys it only when the native module allows
 * release on finalize. Weak-reference holders release their native weak pointer on either path and
 * clear the field so later calls do nothing. Bridge creators register themselves in a shared map
 * keyed by interface type when their static create method runs.
 */
using System;

namespace Autodesk.Revit.Proxy.DB.Structure
{
    /// <summary>
    /// Proxy whose native object is reached through one of two handles: the owned pointer, which
    /// this instance must destroy, or the weak reference, which only observes an object owned
    /// elsewhere.
    /// </summary>
    internal class ExtElemChangeBeamSectionRegistryProxy : IDisposable
    {
        /// <summary>
        /// Consulted only while m_pOwnedObject is null; it is disposed in the finally block of
        /// Dispose(true) so it is released even if freeing the owned object throws.
        /// </summary>
        protected readonly Autodesk.Revit.ExtElemChangeBeamSectionRegistryWeakRef m_wpRefObject;
        /// <summary>
        /// Non-null means this proxy is responsible for destroying the native object;
        /// ReleaseUnmanagedResources sets it back to null once the object is destroyed or handed
        /// off.
        /// </summary>
        protected unsafe ExtElemChangeBeamSectionRegistry* m_pOwnedObject;

        /// <summary>
        /// Explicit-dispose hook: frees the owned object with the disposing flag set, then tells
        /// the runtime finalization is no longer needed for this instance.
        /// </summary>
        private void OnDispose()
        {
            ReleaseUnmanagedResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalization hook: releases through the non-disposing branch, which avoids destroying
        /// the object directly when a hospice is available.
        /// </summary>
        private void OnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        /// <summary>
        /// Releases the owned native object at most once. For example, if m_pOwnedObject is set and
        /// disposing is true, the object is destructed and deleted and the field becomes null; a
        /// second call then sees null and returns without doing anything.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
        {
            ExtElemChangeBeamSectionRegistry* ownedObject = m_pOwnedObject;
            // With no owned object there is nothing to release; a proxy that only holds a weak
            // reference always takes this exit.
            if (ownedObject != null)
            {
                // Explicit disposal destroys the object right away: destruct runs first, then
                // delete frees the memory, passing the constant 32 that the finalize branch below
                // also uses.
                if (disposing)
                {
                    ExtElemChangeBeamSectionRegistry* disposedObject = ownedObject;
                    NativeModule.destruct(disposedObject);
                    NativeModule.delete(disposedObject, 32UL);
                }
                else
                {
                    // On the finalization path, when a hospice holder exists, the pointer is
                    // queued in the hospice through addDiscardedPointer instead of being destroyed
                    // here.
                    if (NativeModule.getDiscardedObjectsHospiceHolder() != null)
                    {
                        DiscardedObjectsHospice* discardedObjectsHospice = NativeModule.getDiscardedObjectsHospice(NativeModule.getDiscardedObjectsHospiceHolder());
                        ExtElemChangeBeamSectionRegistry* discardedObject = m_pOwnedObject;
                        NativeModule.addDiscardedPointer(discardedObjectsHospice, discardedObject);
                    }
                    else
                    {
                        // Without a hospice, the object is destroyed here only if the native
                        // module reports that release on finalize is allowed; otherwise the native
                        // object is left as it is.
                        if (NativeModule.canReleaseOnFinalize())
                        {
                            ownedObject = m_pOwnedObject;
                            if (ownedObject != null)
                            {
                                NativeModule.destruct(ownedObject);
                                NativeModule.delete(ownedObject, 32UL);
                            }
                        }
                    }
                }
                // Cleared in every branch, including the hospice hand-off and the case where
                // release on finalize is refused, so this proxy never touches the pointer again.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// True while an owned pointer is held; otherwise the answer comes from the weak reference,
        /// so a weak-only proxy reports whether its target can still be reached.
        /// </summary>
        public unsafe bool IsValidObject
        {
            get
            {
                bool b_local;
                if (m_pOwnedObject != null)
                {
                    b_local = true;
                }
                else
                {
                    b_local = m_wpRefObject.isValid();
                }
                bool b_local_3 = b_local;
                // Keeps this proxy reachable until the check above has finished, so a finalizer
                // cannot release the native object in the middle of the property read.
                GC.KeepAlive(this);
                return b_local_3;
            }
        }

        /// <summary>
        /// Resolves the native pointer every caller should use, preferring the owned pointer and
        /// falling back to the weak reference, and throws instead of ever returning null.
        /// </summary>
        protected unsafe ExtElemChangeBeamSectionRegistry* getValidObject()
        {
            ExtElemChangeBeamSectionRegistry* resolvedObject;
            ExtElemChangeBeamSectionRegistry* ownedObject = m_pOwnedObject;
            // An owned pointer takes priority, and the weak reference is not consulted at all in
            // that case.
            if (ownedObject != null)
            {
                resolvedObject = ownedObject;
            }
            else
            {
                resolvedObject = m_wpRefObject.getValidPtr();
            }
            ExtElemChangeBeamSectionRegistry* validObject = resolvedObject;
            // A null result after both handles have been tried means the object was disposed or
            // its target is gone; the caller receives an invalid-object exception carrying this
            // message and a function id.
            if (validObject == null)
            {
                string message = "Cannot access disposed object of type ExtElemChangeBeamSectionRegistry.";
                throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Structural\\StructuralDBAPI\\gensrc\\APIExtElemChangeBeamSectionRegistryProxy.cpp", 95, "Autodesk::Revit::Proxy::DB::Structure::ExtElemChangeBeamSectionRegistryProxy::getValidObject"), message);
            }
            // Holds this proxy alive until the pointer has been resolved, so finalization cannot
            // free the native object before it is returned.
            GC.KeepAlive(this);
            return validObject;
        }

        /// <summary>
        /// Typed accessor used by other code that needs the raw native pointer; it inherits
        /// getValidObject's resolution order and its exception on a null result.
        /// </summary>
        internal unsafe ExtElemChangeBeamSectionRegistry* getNativeObjectAsExtElemChangeBeamSectionRegistry()
        {
            return getValidObject();
        }

        /// <summary>
        /// Shared dispose logic: the disposing path frees the owned object and then the weak
        /// reference, and the finalization path frees only the owned object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The try/finally guarantees the weak reference is disposed even when destroying
                // the owned native object throws.
                try
                {
                    OnDispose();
                }
                finally
                {
                    ((IDisposable)m_wpRefObject).Dispose();
                }
            }
            else
            {
                // The finalization path leaves the weak reference alone and only releases the
                // owned object through the non-disposing branch.
                ReleaseUnmanagedResources(disposing: false);
            }
        }

        /// <summary>
        /// Public disposal entry point; after Dispose(true) it suppresses finalization, so the
        /// non-disposing release never runs for an instance that was disposed explicitly.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            // Keeps the instance alive until disposal has fully completed.
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Registers a bridge creator for the interface type passed to MapOfBridgeCreators; instances
    /// can only be made through create because the constructor is private.
    /// </summary>
    internal class IExtElemChangeBeamSectionBridgeCreator : InterfaceBridgeCreator
    {

        /// <summary>
        /// Holds the created instance in a static field, which keeps it referenced after create
        /// returns.
        /// </summary>
        static IExtElemChangeBeamSectionBridgeCreator s_bridgeCreator;
        /// <summary>
        /// Builds the creator, and the constructor's registration happens as part of this call;
        /// each call replaces the stored instance with a new one.
        /// </summary>
        public static void create()
        {
            s_bridgeCreator = new IExtElemChangeBeamSectionBridgeCreator();
        }

        private IExtElemChangeBeamSectionBridgeCreator()
        {
            // Registration runs inside the constructor, so the creator is in the map before create
            // assigns it to the static field.
            MapOfBridgeCreators.add(typeof(IExtElemChangeBeamSectionBase), this);
        }

    }

}

namespace Autodesk.Revit
{
    internal partial class ExtElemChangeBeamSectionWeakRef : IDisposable
    {
        /// <summary>
        /// Native weak pointer to an object this holder does not own; deleteWeakPointer sets it to
        /// null after deleting it.
        /// </summary>
        private unsafe ExtElemChangeBeamSectionWeakPtr* m_weakPtr;

        /// <summary>
        /// Explicit disposal only deletes the weak pointer; the object it points to is not
        /// destroyed.
        /// </summary>
        private void OnDispose()
        {
            deleteWeakPointer();
        }

        /// <summary>
        /// Finalization does the same work as disposal, because deleting the weak pointer never
        /// destroys the target object.
        /// </summary>
        private void OnFinalize()
        {
            deleteWeakPointer();
        }

        /// <summary>
        /// Both branches are identical: the weak pointer is deleted whether the call comes from
        /// Dispose or from finalization.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                deleteWeakPointer();
            }
            else
            {
                deleteWeakPointer();
            }
        }

        /// <summary>
        /// Resolves the weak pointer to the current address of its target, with validation calls on
        /// both sides of the lookup.
        /// </summary>
        internal unsafe IExtElemChangeBeamSection* getValidPtr()
        {
            // The managed-side weak pointer is checked before its address is read.
            NativeModule.validateManagedInstance(m_weakPtr);
            // The weak pointer is viewed as a ProxyLink to read its target address, which is then
            // cast to the interface type.
            IExtElemChangeBeamSection* target = (IExtElemChangeBeamSection*)NativeModule.getWeakAddress((ProxyLink*)m_weakPtr);
            // The resolved target is validated before it is handed back to the caller.
            NativeModule.validateNativeInstance(target);
            // Keeps this holder, and through it the weak pointer, alive until the address has been
            // read.
            GC.KeepAlive(this);
            return target;
        }

        /// <summary>
        /// Deletes the native weak pointer at most once; repeated calls, or a call after the field
        /// has already been cleared, skip the delete.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                if (m_weakPtr != null)
                {
                    // Passes the constant 1 to deleteWeakPtr, the same value used by every
                    // weak-reference holder shown here.
                    NativeModule.deleteWeakPtr(m_weakPtr, 1U);
                }
            }
            finally
            {
                // The finally block clears the field even if deleteWeakPtr throws, so no later
                // call can delete the same pointer a second time.
                m_weakPtr = null;
            }
        }

        /// <summary>
        /// Public disposal for the weak holder; after the pointer is deleted, finalization is
        /// suppressed because nothing is left to release.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit.Proxy.DB.Structure
{
    internal partial class IExtElemChangeBeamSectionNativeWrapper : IDisposable, IExtElemChangeBeamSectionBase
    {
        /// <summary>
        /// Weak reference to the native interface object, used only when no owned pointer is held.
        /// </summary>
        private readonly Autodesk.Revit.ExtElemChangeBeamSectionWeakRef m_wpRefObject;
        /// <summary>
        /// Owned pointer to the native interface object; the same resolution rule applies, where
        /// non-null wins over the weak reference.
        /// </summary>
        private unsafe IExtElemChangeBeamSection* m_pOwnedObject;

        /// <summary>
        /// Frees owned native resources on explicit disposal and then suppresses finalization.
        /// </summary>
        private void OnDispose()
        {
            ReleaseUnmanagedResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        /// <summary>
        /// The disposing path frees owned resources and then, in a finally block, the weak
        /// reference; the finalization path frees only owned resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose();
                }
                finally
                {
                    ((IDisposable)m_wpRefObject).Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(disposing: false);
            }
        }

        /// <summary>
        /// Same resolution order as the other proxies: the owned pointer first, then the weak
        /// reference, and an exception if the result is null.
        /// </summary>
        protected unsafe IExtElemChangeBeamSection* getValidObject()
        {
            IExtElemChangeBeamSection *resolvedObject;
            IExtElemChangeBeamSection *ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                resolvedObject = ownedObject;
            }
            else
            {
                resolvedObject = m_wpRefObject.getValidPtr();
            }
            IExtElemChangeBeamSection *validObject = resolvedObject;
            // A null pointer at this point means neither handle could supply a live object.
            if (validObject == null)
            {
                string message = "Cannot access disposed object of type IExtElemChangeBeamSection.";
                throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Structural\\StructuralDBAPI\\gensrc\\APIIExtElemChangeBeamSectionProxy.cpp", 193, "Autodesk::Revit::Proxy::DB::Structure::IExtElemChangeBeamSectionNativeWrapper::getValidObject"), message);
            }
            GC.KeepAlive(this);
            return validObject;
        }

        /// <summary>
        /// Exposes the resolved native interface pointer to callers, throwing exactly as
        /// getValidObject does.
        /// </summary>
        internal unsafe IExtElemChangeBeamSection* getNativeObjectAsIExtElemChangeBeamSection()
        {
            return getValidObject();
        }

        /// <summary>
        /// Runs the disposing path, then suppresses finalization and keeps the instance alive until
        /// it returns.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

}

namespace Autodesk.Revit
{
    internal partial class FITManagerWeakRef : IDisposable
    {
        /// <summary>
        /// Weak pointer to a native manager object; this holder never destroys the target, only
        /// this weak pointer.
        /// </summary>
        private unsafe FITManagerWeakPtr* m_weakPtr;

        private void OnDispose()
        {
            deleteWeakPointer();
        }

        private void OnFinalize()
        {
            deleteWeakPointer();
        }

        /// <summary>
        /// Both branches delete the weak pointer; there is no separate work for the finalization
        /// path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                deleteWeakPointer();
            }
            else
            {
                deleteWeakPointer();
            }
        }

        /// <summary>
        /// Reads the target address through the weak pointer and validates it before returning; the
        /// validation happens before and after the lookup.
        /// </summary>
        internal unsafe FITManager * getValidPtr()
        {
            NativeModule.validateManagedInstance(m_weakPtr);
            FITManager *target = (FITManager*)NativeModule.getWeakAddress((ProxyLink*)m_weakPtr);
            NativeModule.validateNativeInstance(target);
            GC.KeepAlive(this);
            return target;
        }

        /// <summary>
        /// Clears m_weakPtr in a finally block, so a throwing delete cannot leave a dangling value
        /// to be deleted again.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                if (m_weakPtr != null)
                {
                    NativeModule.deleteWeakPtr(m_weakPtr, 1U);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        /// <summary>
        /// Explicit disposal for the manager's weak holder.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit.Proxy.DB.Steel
{
    /// <summary>
    /// Proxy for the manager object, following the same owned-or-weak pattern as the other proxies,
    /// but it frees the owned object with deallocate rather than delete.
    /// </summary>
    internal class FITManagerProxy : IDisposable
    {
        /// <summary>
        /// Fallback handle used only when the proxy does not own the manager.
        /// </summary>
        protected readonly Autodesk.Revit.FITManagerWeakRef m_wpRefObject;
        /// <summary>
        /// Owned manager pointer; it is set to null once the object is released or handed to the
        /// hospice.
        /// </summary>
        protected unsafe FITManager* m_pOwnedObject;

        private void OnDispose()
        {
            ReleaseUnmanagedResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        /// <summary>
        /// Releases the owned manager at most once, using destruct followed by deallocate on both
        /// the disposing path and the finalize-allowed path.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
        {
            FITManager* ownedObject = m_pOwnedObject;
            // A weak-only proxy skips release entirely because it holds no owned pointer.
            if (ownedObject != null)
            {
                // Explicit disposal: the destructor runs before the memory is returned, and the
                // order matters because deallocate does not run destruction itself.
                if (disposing)
                {
                    FITManager* disposedObject = ownedObject;
                    NativeModule.destruct(disposedObject);
                    NativeModule.deallocate(disposedObject);
                }
                else
                {
                    // Finalization with a hospice: the pointer is queued for later handling
                    // instead of being destroyed here.
                    if (NativeModule.getDiscardedObjectsHospiceHolder() != null)
                    {
                        DiscardedObjectsHospice* discardedObjectsHospice = NativeModule.getDiscardedObjectsHospice(NativeModule.getDiscardedObjectsHospiceHolder());
                        FITManager* discardedObject = m_pOwnedObject;
                        NativeModule.addDiscardedPointer(discardedObjectsHospice, discardedObject);
                    }
                    else
                    {
                        // Without a hospice, destruction happens only if the module allows release
                        // on finalize; otherwise the native object is not touched.
                        if (NativeModule.canReleaseOnFinalize())
                        {
                            ownedObject = m_pOwnedObject;
                            if (ownedObject != null)
                            {
                                NativeModule.destruct(ownedObject);
                                NativeModule.deallocate(ownedObject);
                            }
                        }
                    }
                }
                // Reached for any non-null owned pointer, whichever branch ran above.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// Reports true immediately for an owned manager; otherwise it asks the weak reference.
        /// </summary>
        public unsafe bool IsValidObject
        {
            get
            {
                bool b_local;
                if (m_pOwnedObject != null)
                {
                    b_local = true;
                }
                else
                {
                    b_local = m_wpRefObject.isValid();
                }
                bool b_local_3 = b_local;
                GC.KeepAlive(this);
                return b_local_3;
            }
        }

        /// <summary>
        /// Returns a non-null manager pointer or throws; the owned pointer is checked before the
        /// weak reference.
        /// </summary>
        protected unsafe FITManager* getValidObject()
        {
            FITManager* resolvedObject;
            FITManager* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                resolvedObject = ownedObject;
            }
            else
            {
                resolvedObject = m_wpRefObject.getValidPtr();
            }
            FITManager* validObject = resolvedObject;
            // Both handles came up empty, which is reported as an access to a disposed object.
            if (validObject == null)
            {
                string message = "Cannot access disposed object of type FITManager.";
                throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Structural\\StructuralDBAPI\\gensrc\\APIFITManagerProxy.cpp", 160, "Autodesk::Revit::Proxy::DB::Steel::FITManagerProxy::getValidObject"), message);
            }
            GC.KeepAlive(this);
            return validObject;
        }

        /// <summary>
        /// Typed accessor that forwards to getValidObject.
        /// </summary>
        internal unsafe FITManager* getNativeObjectAsFITManager()
        {
            return getValidObject();
        }

        /// <summary>
        /// Explicit disposal releases the owned manager and then disposes the weak reference in a
        /// finally block; finalization releases only the owned manager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose();
                }
                finally
                {
                    ((IDisposable)m_wpRefObject).Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(disposing: false);
            }
        }

        /// <summary>
        /// Explicit disposal entry point for the manager proxy.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Bridge creator for the runner interface; like the other creators, it registers itself in its
    /// constructor.
    /// </summary>
    internal class IFITRunnerBridgeCreator : InterfaceBridgeCreator
    {

        static IFITRunnerBridgeCreator s_bridgeCreator;
        /// <summary>
        /// Creating the instance registers it, and the static field keeps that instance referenced.
        /// </summary>
        public static void create()
        {
            s_bridgeCreator = new IFITRunnerBridgeCreator();
        }

        private IFITRunnerBridgeCreator()
        {
            MapOfBridgeCreators.add(typeof(IFITRunnerBase), this);
        }

    }

}

namespace Autodesk.Revit
{
    internal partial class FITRunnerWeakRef : IDisposable
    {
        /// <summary>
        /// Weak pointer to a native runner, deleted by deleteWeakPointer and then cleared.
        /// </summary>
        private unsafe FITRunnerWeakPtr* m_weakPtr;

        private void OnDispose()
        {
            deleteWeakPointer();
        }

        private void OnFinalize()
        {
            deleteWeakPointer();
        }

        /// <summary>
        /// The disposing and finalizing branches do the same work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                deleteWeakPointer();
            }
            else
            {
                deleteWeakPointer();
            }
        }

        /// <summary>
        /// Resolves and validates the runner's address through the weak pointer.
        /// </summary>
        internal unsafe IFITRunner * getValidPtr()
        {
            NativeModule.validateManagedInstance(m_weakPtr);
            IFITRunner *target = (IFITRunner*)NativeModule.getWeakAddress((ProxyLink*)m_weakPtr);
            NativeModule.validateNativeInstance(target);
            GC.KeepAlive(this);
            return target;
        }

        /// <summary>
        /// Deletes the runner weak pointer if one is held, and always clears the field afterward.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                if (m_weakPtr != null)
                {
                    NativeModule.deleteWeakPtr(m_weakPtr, 1U);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        /// <summary>
        /// Explicit disposal of the runner's weak holder.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit.Proxy.DB.Steel
{
    internal partial class IFITRunnerNativeWrapper : IDisposable, IFITRunnerBase
    {
        /// <summary>
        /// Weak reference used when the wrapper does not own the runner.
        /// </summary>
        private readonly Autodesk.Revit.FITRunnerWeakRef m_wpRefObject;
        /// <summary>
        /// Owned runner pointer, which is preferred over the weak reference whenever it is set.
        /// </summary>
        private unsafe IFITRunner* m_pOwnedObject;

        private void OnDispose()
        {
            ReleaseUnmanagedResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        /// <summary>
        /// The disposing path disposes the weak reference even if owned cleanup throws; the
        /// finalizing path leaves the weak reference alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose();
                }
                finally
                {
                    ((IDisposable)m_wpRefObject).Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(disposing: false);
            }
        }

        /// <summary>
        /// Resolves the runner pointer, preferring the owned one, and turns a null result into an
        /// invalid-object exception.
        /// </summary>
        protected unsafe IFITRunner* getValidObject()
        {
            IFITRunner *resolvedObject;
            IFITRunner *ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                resolvedObject = ownedObject;
            }
            else
            {
                resolvedObject = m_wpRefObject.getValidPtr();
            }
            IFITRunner *validObject = resolvedObject;
            if (validObject == null)
            {
                string message = "Cannot access disposed object of type IFITRunner.";
                throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Structural\\StructuralDBAPI\\gensrc\\APIFITRunnerProxy.cpp", 189, "Autodesk::Revit::Proxy::DB::Steel::IFITRunnerNativeWrapper::getValidObject"), message);
            }
            GC.KeepAlive(this);
            return validObject;
        }

        /// <summary>
        /// Accessor for the raw runner pointer; it has the same failure behavior as getValidObject.
        /// </summary>
        internal unsafe IFITRunner* getNativeObjectAsIFITRunner()
        {
            return getValidObject();
        }

        /// <summary>
        /// Explicit disposal of the runner wrapper.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

}

namespace Autodesk.Revit
{
    internal partial class FramingProfileServiceDataWeakRef : IDisposable
    {
        /// <summary>
        /// Weak pointer to the framing profile service data; this holder does not own that data.
        /// </summary>
        private unsafe FramingProfileServiceDataWeakPtr* m_weakPtr;

        private void OnDispose()
        {
            deleteWeakPointer();
        }

        private void OnFinalize()
        {
            deleteWeakPointer();
        }

        /// <summary>
        /// Each branch deletes the weak pointer, so disposal and finalization behave the same.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                deleteWeakPointer();
            }
            else
            {
                deleteWeakPointer();
            }
        }

        /// <summary>
        /// Reads the current target of the weak pointer, validating the weak pointer first and the
        /// resolved target second.
        /// </summary>
        internal unsafe FramingProfileServiceData * getValidPtr()
        {
            NativeModule.validateManagedInstance(m_weakPtr);
            FramingProfileServiceData *target = (FramingProfileServiceData*)NativeModule.getWeakAddress((ProxyLink*)m_weakPtr);
            NativeModule.validateNativeInstance(target);
            GC.KeepAlive(this);
            return target;
        }

        /// <summary>
        /// Safe to call repeatedly, because the field is cleared after the first call and later
        /// calls skip the delete.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                if (m_weakPtr != null)
                {
                    NativeModule.deleteWeakPtr(m_weakPtr, 1U);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        /// <summary>
        /// Explicit disposal of the framing profile data's weak holder.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit.Proxy.DB.Steel
{
    /// <summary>
    /// Proxy for the framing profile service data, using the owned-or-weak pattern; its owned
    /// object is freed with delete and the constant 56.
    /// </summary>
    internal class FramingProfileServiceDataProxy : IDisposable
    {
        protected readonly Autodesk.Revit.FramingProfileServiceDataWeakRef m_wpRefObject;
        /// <summary>
        /// Owned data pointer; it is null for proxies that only observe the data through the weak
        /// reference.
        /// </summary>
        protected unsafe FramingProfileServiceData* m_pOwnedObject;

        private void OnDispose()
        {
            ReleaseUnmanagedResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        /// <summary>
        /// Frees the owned data at most once: it is destroyed directly when disposing, and on
        /// finalization it is queued in the hospice or destroyed only when allowed.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
        {
            FramingProfileServiceData* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                if (disposing)
                {
                    FramingProfileServiceData* disposedObject = ownedObject;
                    NativeModule.destruct(disposedObject);
                    // The constant 56 appears on both destruction paths of this class.
                    NativeModule.delete(disposedObject, 56UL);
                }
                else
                {
                    // When finalizing with a hospice available, the pointer is handed off through
                    // addDiscardedPointer instead of being deleted.
                    if (NativeModule.getDiscardedObjectsHospiceHolder() != null)
                    {
                        DiscardedObjectsHospice* discardedObjectsHospice = NativeModule.getDiscardedObjectsHospice(NativeModule.getDiscardedObjectsHospiceHolder());
                        FramingProfileServiceData* discardedObject = m_pOwnedObject;
                        NativeModule.addDiscardedPointer(discardedObjectsHospice, discardedObject);
                    }
                    else
                    {
                        // Without a hospice, destruction on finalize depends on the module
                        // permitting it; if it does not, the object is left in place.
                        if (NativeModule.canReleaseOnFinalize())
                        {
                            ownedObject = m_pOwnedObject;
                            if (ownedObject != null)
                            {
                                NativeModule.destruct(ownedObject);
                                NativeModule.delete(ownedObject, 56UL);
                            }
                        }
                    }
                }
                // The field is cleared after any of the branches above, so later calls return at
                // the null check.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// True while the data is owned; otherwise the result reflects the weak reference's state.
        /// </summary>
        public unsafe bool IsValidObject
        {
            get
            {
                bool b_local;
                if (m_pOwnedObject != null)
                {
                    b_local = true;
                }
                else
                {
                    b_local = m_wpRefObject.isValid();
                }
                bool b_local_3 = b_local;
                GC.KeepAlive(this);
                return b_local_3;
            }
        }

        /// <summary>
        /// Resolves the data pointer, trying the owned pointer first and then the weak reference,
        /// and throws if both give null.
        /// </summary>
        protected unsafe FramingProfileServiceData* getValidObject()
        {
            FramingProfileServiceData* resolvedObject;
            FramingProfileServiceData* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                resolvedObject = ownedObject;
            }
            else
            {
                resolvedObject = m_wpRefObject.getValidPtr();
            }
            FramingProfileServiceData* validObject = resolvedObject;
            if (validObject == null)
            {
                string message = "Cannot access disposed object of type FramingProfileServiceData.";
                throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Structural\\StructuralDBAPI\\gensrc\\APIFramingProfileServiceDataProxy.cpp", 165, "Autodesk::Revit::Proxy::DB::Steel::FramingProfileServiceDataProxy::getValidObject"), message);
            }
            GC.KeepAlive(this);
            return validObject;
        }

        /// <summary>
        /// Typed accessor that forwards to getValidObject.
        /// </summary>
        internal unsafe FramingProfileServiceData* getNativeObjectAsFramingProfileServiceData()
        {
            return getValidObject();
        }

        /// <summary>
        /// Owned data is released first, and the weak reference is always disposed afterward on the
        /// disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose();
                }
                finally
                {
                    ((IDisposable)m_wpRefObject).Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(disposing: false);
            }
        }

        /// <summary>
        /// Explicit disposal of the framing profile data proxy.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

}

namespace Autodesk.Revit
{
    internal partial class HoleDefinitionServiceDataWeakRef : IDisposable
    {
        /// <summary>
        /// Weak pointer to the hole definition service data, which is deleted on either disposal
        /// path.
        /// </summary>
        private unsafe HoleDefinitionServiceDataWeakPtr* m_weakPtr;

        private void OnDispose()
        {
            deleteWeakPointer();
        }

        private void OnFinalize()
        {
            deleteWeakPointer();
        }

        /// <summary>
        /// Disposal and finalization share the same single action.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                deleteWeakPointer();
            }
            else
            {
                deleteWeakPointer();
            }
        }

        /// <summary>
        /// Reads the hole definition data's address through the weak pointer, with validation on
        /// both sides of the lookup.
        /// </summary>
        internal unsafe HoleDefinitionServiceData * getValidPtr()
        {
            NativeModule.validateManagedInstance(m_weakPtr);
            HoleDefinitionServiceData *target = (HoleDefinitionServiceData*)NativeModule.getWeakAddress((ProxyLink*)m_weakPtr);
            NativeModule.validateNativeInstance(target);
            GC.KeepAlive(this);
            return target;
        }

        /// <summary>
        /// Deletes the weak pointer once and clears the field in a finally block.
        /// </summary>
        private unsafe void deleteWeakPointer()
        {
            try
            {
                if (m_weakPtr != null)
                {
                    NativeModule.deleteWeakPtr(m_weakPtr, 1U);
                }
            }
            finally
            {
                m_weakPtr = null;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace Autodesk.Revit.Proxy.DB.Structure
{
    /// <summary>
    /// Proxy for the hole definition service data; its owned object is destroyed with delete and
    /// the constant 48.
    /// </summary>
    internal class HoleDefinitionServiceDataProxy : IDisposable
    {
        protected readonly Autodesk.Revit.HoleDefinitionServiceDataWeakRef m_wpRefObject;
        /// <summary>
        /// Owned data pointer, cleared after the owned object is released.
        /// </summary>
        protected unsafe HoleDefinitionServiceData* m_pOwnedObject;

        private void OnDispose()
        {
            ReleaseUnmanagedResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        /// <summary>
        /// Same release rules as the other owned proxies: direct destruction when disposing, and on
        /// finalization either a hospice hand-off or a conditional destruction.
        /// </summary>
        internal virtual unsafe void ReleaseUnmanagedResources(bool disposing)
        {
            HoleDefinitionServiceData* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                if (disposing)
                {
                    HoleDefinitionServiceData* disposedObject = ownedObject;
                    NativeModule.destruct(disposedObject);
                    // The constant 48 is used on both destruction paths of this class.
                    NativeModule.delete(disposedObject, 48UL);
                }
                else
                {
                    // On the finalization path, a hospice takes the pointer instead of it being
                    // destroyed here.
                    if (NativeModule.getDiscardedObjectsHospiceHolder() != null)
                    {
                        DiscardedObjectsHospice* discardedObjectsHospice = NativeModule.getDiscardedObjectsHospice(NativeModule.getDiscardedObjectsHospiceHolder());
                        HoleDefinitionServiceData* discardedObject = m_pOwnedObject;
                        NativeModule.addDiscardedPointer(discardedObjectsHospice, discardedObject);
                    }
                    else
                    {
                        // Destruction without a hospice happens only when the module allows
                        // release on finalize.
                        if (NativeModule.canReleaseOnFinalize())
                        {
                            ownedObject = m_pOwnedObject;
                            if (ownedObject != null)
                            {
                                NativeModule.destruct(ownedObject);
                                NativeModule.delete(ownedObject, 48UL);
                            }
                        }
                    }
                }
                // The field is reset to null, so any later call returns at the null check.
                m_pOwnedObject = null;
            }
        }

        /// <summary>
        /// An owned pointer means valid; otherwise the weak reference decides.
        /// </summary>
        public unsafe bool IsValidObject
        {
            get
            {
                bool b_local;
                if (m_pOwnedObject != null)
                {
                    b_local = true;
                }
                else
                {
                    b_local = m_wpRefObject.isValid();
                }
                bool b_local_3 = b_local;
                GC.KeepAlive(this);
                return b_local_3;
            }
        }

        /// <summary>
        /// Returns the owned pointer or the weak reference's target, and throws when neither is
        /// available.
        /// </summary>
        protected unsafe HoleDefinitionServiceData* getValidObject()
        {
            HoleDefinitionServiceData* resolvedObject;
            HoleDefinitionServiceData* ownedObject = m_pOwnedObject;
            if (ownedObject != null)
            {
                resolvedObject = ownedObject;
            }
            else
            {
                resolvedObject = m_wpRefObject.getValidPtr();
            }
            HoleDefinitionServiceData* validObject = resolvedObject;
            if (validObject == null)
            {
                string message = "Cannot access disposed object of type HoleDefinitionServiceData.";
                throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Structural\\StructuralDBAPI\\gensrc\\APIHoleDefinitionServiceDataProxy.cpp", 112, "Autodesk::Revit::Proxy::DB::Structure::HoleDefinitionServiceDataProxy::getValidObject"), message);
            }
            GC.KeepAlive(this);
            return validObject;
        }

        /// <summary>
        /// Typed accessor that forwards to getValidObject.
        /// </summary>
        internal unsafe HoleDefinitionServiceData* getNativeObjectAsHoleDefinitionServiceData()
        {
            return getValidObject();
        }

        /// <summary>
        /// The disposing path releases the owned data and then disposes the weak reference inside a
        /// finally block.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose();
                }
                finally
                {
                    ((IDisposable)m_wpRefObject).Dispose();
                }
            }
            else
            {
                ReleaseUnmanagedResources(disposing: false);
            }
        }

        /// <summary>
        /// Explicit disposal of the hole definition data proxy.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Element proxy with no native state of its own; it only chains disposal to the base element
    /// proxy.
    /// </summary>
    internal class HubProxy : ElementProxy
    {

        private void OnDispose()
        {
            ReleaseUnmanagedResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        /// <summary>
        /// Empty hook, so this class has no resources of its own to release; an override in a
        /// derived class can add cleanup that both disposal paths will reach.
        /// </summary>
        internal virtual void ReleaseUnmanagedResources(bool disposing)
        {
        }

        /// <summary>
        /// On both paths, this class's own release runs first and the base class's disposal runs in
        /// a finally block, so the base is always disposed even if the release throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose();
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                // The finalization path goes through OnFinalize, which calls
                // ReleaseUnmanagedResources with disposing set to false.
                try
                {
                    OnFinalize();
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }

    /// <summary>
    /// Registers the bridge creator for the code-checking parameter server interface in the shared
    /// map.
    /// </summary>
    internal class ICodeCheckingParameterServerBridgeCreator : InterfaceBridgeCreator
    {

        static ICodeCheckingParameterServerBridgeCreator s_bridgeCreator;
        public static void create()
        {
            s_bridgeCreator = new ICodeCheckingParameterServerBridgeCreator();
        }

        private ICodeCheckingParameterServerBridgeCreator()
        {
            MapOfBridgeCreators.add(typeof(ICodeCheckingParameterServerBase), this);
        }

    }

    /// <summary>
    /// External-server wrapper that adds an empty release hook and otherwise relies on the base
    /// wrapper for cleanup.
    /// </summary>
    internal class ICodeCheckingParameterServerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, ICodeCheckingParameterServerBase

    {

        private void OnDispose()
        {
            ReleaseUnmanagedResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        /// <summary>
        /// Empty hook that both OnDispose and OnFinalize call before the base class disposes.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
        }

        /// <summary>
        /// Runs this class's hook first, then always chains to the base wrapper's Dispose with the
        /// same flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose();
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                try
                {
                    OnFinalize();
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }

    /// <summary>
    /// Registers the bridge creator for the connection-type-changed server interface in the shared
    /// map.
    /// </summary>
    internal class IConnectionTypeChangedServerBridgeCreator : InterfaceBridgeCreator
    {

        static IConnectionTypeChangedServerBridgeCreator s_bridgeCreator;
        public static void create()
        {
            s_bridgeCreator = new IConnectionTypeChangedServerBridgeCreator();
        }

        private IConnectionTypeChangedServerBridgeCreator()
        {
            MapOfBridgeCreators.add(typeof(IConnectionTypeChangedServerBase), this);
        }

    }

    /// <summary>
    /// External-server wrapper whose disposal consists of an empty hook followed by base disposal.
    /// </summary>
    internal class IConnectionTypeChangedServerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, IConnectionTypeChangedServerBase

    {

        private void OnDispose()
        {
            ReleaseUnmanagedResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
        }

        /// <summary>
        /// The try/finally on each path ensures the base wrapper's Dispose runs even if the hook
        /// throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose();
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                try
                {
                    OnFinalize();
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }

}

namespace Autodesk.Revit.Proxy.DB.Steel
{
    /// <summary>
    /// Registers the bridge creator for the framing profile server interface in the shared map.
    /// </summary>
    internal class IFramingProfileServerBridgeCreator : InterfaceBridgeCreator
    {

        static IFramingProfileServerBridgeCreator s_bridgeCreator;
        public static void create()
        {
            s_bridgeCreator = new IFramingProfileServerBridgeCreator();
        }

        private IFramingProfileServerBridgeCreator()
        {
            MapOfBridgeCreators.add(typeof(IFramingProfileServerBase), this);
        }

    }

    /// <summary>
    /// External-server wrapper for the framing profile server, with the same hook-then-base
    /// disposal order.
    /// </summary>
    internal class IFramingProfileServerNativeWrapper : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerNativeWrapper, IFramingProfileServerBase

    {

        private void OnDispose()
        {
            ReleaseUnmanagedResources(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void OnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        protected virtual void ReleaseUnmanagedResources(bool disposing)
        {
        }

        /// <summary>
        /// The disposing flag is passed unchanged to the base class after this class's hook has
        /// run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose();
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                try
                {
                    OnFinalize();
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }

}

namespace Autodesk.Revit.Proxy.DB.Structure
{
    /// <summary>
    /// Registers the bridge creator for the hole definition server interface; registration happens
    /// when create constructs the instance.
    /// </summary>
    internal class IHoleDefinitionServerBridgeCreator : InterfaceBridgeCreator
    {

        static IHoleDefinitionServerBridgeCreator s_bridgeCreator;
        public static void create()
        {
            s_bridgeCreator = new IHoleDefinitionServerBridgeCreator();
        }

        private IHoleDefinitionServerBridgeCreator()
        {
            // Adds the mapping from the interface type to this creator during construction.
            MapOfBridgeCreators.add(typeof(IHoleDefinitionServerBase), this);
        }

    }

}
