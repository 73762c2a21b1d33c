using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.Proxy.DB.Structure;

namespace Autodesk.Revit.Proxy.DB
{
    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::ElementStructuralTypeFilter (SchemaFiltersProxy.h)
    /// <summary>
    /// Element filter to match elements with a specified value for a Structural Type parameter.
    /// </summary>
    internal class ElementStructuralTypeFilterProxy : ElementQuickFilterProxy
    {
        // Destructor of C++ object
        private void Destroy()
        {
            // The empty hook is virtual so that subclasses holding native data can free it in the
            // disposing pass.
            ReleaseUnmanagedResources(disposing: true);
        }

        // Finalizer of C++ object
        private void DestroyOnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        // Releases native resources
        internal virtual void ReleaseUnmanagedResources(bool disposing)
        {
        }

        /// <summary>
        /// The finally makes base.Dispose run even if releasing this level's resources throws, so
        /// the base still gets freed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destroy();
                }
                finally
                {
                    // Both branches pass their own disposing flag on, so the base does not touch
                    // managed objects during finalization.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                try
                {
                    DestroyOnFinalize();
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }

    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::FamilySymbolFilter (SchemaFiltersProxy.h)
    /// <summary>
    /// Fast filter to match family symbols.
    /// </summary>
    internal class FamilySymbolFilterProxy : ElementQuickFilterProxy
    {
        // Destructor of C++ object
        private void Destroy()
        {
            // Same dispose pattern as ElementStructuralTypeFilterProxy; the release hook is empty
            // here.
            ReleaseUnmanagedResources(disposing: true);
        }

        // Finalizer of C++ object
        private void DestroyOnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        // Releases native resources
        internal virtual void ReleaseUnmanagedResources(bool disposing)
        {
        }

        /// <summary>
        /// The finally keeps base cleanup running even if the hook throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destroy();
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
                    DestroyOnFinalize();
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }

    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::FamilyInstanceFilter (SchemaFiltersProxy.h)
    /// <summary>
    /// Filter to match instances of a family symbol.
    /// </summary>
    internal class FamilyInstanceFilterProxy : ElementSlowFilterProxy
    {
        // Destructor of C++ object
        private void Destroy()
        {
            // Same dispose pattern as the quick filters, but the base class is the slow filter.
            ReleaseUnmanagedResources(disposing: true);
        }

        // Finalizer of C++ object
        private void DestroyOnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        // Releases native resources
        internal virtual void ReleaseUnmanagedResources(bool disposing)
        {
        }

        /// <summary>
        /// The finally keeps base cleanup running even if the hook throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destroy();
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
                    DestroyOnFinalize();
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
    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::Structure::StructuralInstanceUsageFilter (SchemaFiltersProxy.h)
    /// <summary>
    /// Filter to match family instances with the Structural Instance Usage parameter.
    /// </summary>
    internal class StructuralInstanceUsageFilterProxy : Autodesk.Revit.Proxy.DB.ElementSlowFilterProxy
    {
        // Destructor of C++ object
        private void Destroy()
        {
            // Same dispose pattern as the filters above; the hook is empty and can be overridden.
            ReleaseUnmanagedResources(disposing: true);
        }

        // Finalizer of C++ object
        private void DestroyOnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        // Releases native resources
        internal virtual void ReleaseUnmanagedResources(bool disposing)
        {
        }

        /// <summary>
        /// The finally keeps base cleanup running even if the hook throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destroy();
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
                    DestroyOnFinalize();
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }

    // Managed wrapper for native class Autodesk::Revit::Proxy::DB::Structure::StructuralMaterialTypeFilter (SchemaFiltersProxy.h)
    /// <summary>
    /// Filter to match family instances or types with a specific structural material type.
    /// </summary>
    internal class StructuralMaterialTypeFilterProxy : Autodesk.Revit.Proxy.DB.ElementSlowFilterProxy
    {
        // Destructor of C++ object
        private void Destroy()
        {
            // Same dispose pattern as the filters above; the hook is empty and can be overridden.
            ReleaseUnmanagedResources(disposing: true);
        }

        // Finalizer of C++ object
        private void DestroyOnFinalize()
        {
            ReleaseUnmanagedResources(disposing: false);
        }

        // Releases native resources
        internal virtual void ReleaseUnmanagedResources(bool disposing)
        {
        }

        /// <summary>
        /// The finally keeps base cleanup running even if the hook throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destroy();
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
                    DestroyOnFinalize();
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }
}
