using System;
using Autodesk.Revit.API.Wrappers;
using System.Diagnostics.CodeAnalysis;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the DockablePaneId adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class DockablePaneIdAdapter : RevitAdapter<RevitApi.UI.DockablePaneId>, IDockablePaneId
    {
        /// <summary>
        /// Creates a new instance of the DockablePaneIdAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public DockablePaneIdAdapter(RevitApi.UI.DockablePaneId instance)
            : base(instance)
        {
        }

        /// <inheritdoc/>
        public Guid Guid => Instance.Guid;

        /// <inheritdoc/>
        public bool Equals(IDockablePaneId other)
        {
            // Two ids are equal when their Guids match, so adapters wrapping different host
            // objects with the same Guid compare equal.
            return other != null && other.Guid.Equals(Guid);
        }

        /// <summary>
        /// Attempts to compare the underlying objects to determine object equality.
        /// </summary>
        /// <param name="obj">Object to compare against.</param>
        /// <returns>True if equal.</returns>
        public override bool Equals(object obj)
        {
            // Equality only holds against this concrete adapter type; another IDockablePaneId
            // implementation is compared through Equals(IDockablePaneId).
            return obj is DockablePaneIdAdapter o && Equals(o);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash comes from the Guid alone, which keeps it consistent with Equals when the
            // adapters are used as dictionary keys.
            return Guid.GetHashCode();
        }

        /// <summary>
        /// Attempts to compare the underlying objects to determine object equality.
        /// </summary>
        /// <param name="one">The first object.</param>
        /// <param name="two">The second object.</param>
        /// <returns>True if equal.</returns>
        public static bool operator ==(DockablePaneIdAdapter one, object two)
        {
            // Two nulls are equal, and a null left operand against any non-null object is unequal.
            return one is null ? two is null : one.Equals(two);
        }

        /// <summary>
        /// Attempts to compare the underlying objects to determine object inequality.
        /// </summary>
        /// <param name="one">The first object.</param>
        /// <param name="two">The second object.</param>
        /// <returns>True if not equal.</returns>
        public static bool operator !=(DockablePaneIdAdapter one, object two)
        {
            // This is the exact negation of operator ==, so the two operators can never disagree.
            return !(one is null ? two is null : one.Equals(two));
        }
    }
}
