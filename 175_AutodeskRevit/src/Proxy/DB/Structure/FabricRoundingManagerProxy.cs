/*
 * Wraps a native FabricRoundingManager by casting it to ReinforcementRoundingManager* and handing
 * it to ReinforcementRoundingManagerProxy. The two-argument constructor passes the ownership flag
 * on, and the one-argument constructor leaves that choice to the base class. The release hook here
 * is empty, so disposal only forwards to the base class.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    using System.Runtime.InteropServices;

    /// <summary>
    ///    Manager of Fabric Reinforcement roundings.
    /// </summary>
    internal class FabricRoundingManagerProxy : ReinforcementRoundingManagerProxy
    {
        internal unsafe FabricRoundingManagerProxy(FabricRoundingManager* @object, [MarshalAs(UnmanagedType.U1)] bool owned) : base((ReinforcementRoundingManager*)@object, owned)
        {
        }
        internal unsafe FabricRoundingManagerProxy(FabricRoundingManager* @object) : base((ReinforcementRoundingManager*)@object)
        {
        }
        private void WrapperFinalizer()
        {
            this.ReleaseUnmanagedResources(true);
        }

        private void WrapperDestructor()
        {
            this.ReleaseUnmanagedResources(false);
        }

        internal virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// The finally blocks ensure that the base class's owned-object release and weak-link
        /// disposal still run if an overriding hook throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                try {
                    WrapperFinalizer();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                try {
                    WrapperDestructor();
                }
                finally {
                    base.Dispose(false);
                }
            }
        }
    }
}
