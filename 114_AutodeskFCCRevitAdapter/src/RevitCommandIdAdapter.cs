/*
 * Holds a native command id behind IRevitCommandId. NativeCommandId is internal, so only code in
 * this assembly can unwrap it for Revit calls.
 */
using Autodesk.Revit.UI;

using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IRevitCommandId"/>.
    /// </summary>
    public class RevitCommandIdAdapter : IRevitCommandId
    {
        #region Internal Properties

        internal RevitCommandId NativeCommandId { get; }

        #endregion

        public RevitCommandIdAdapter(RevitCommandId nativeCommandId)
        {
            NativeCommandId = nativeCommandId;
        }
    }
}
