using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;

namespace Autodesk.Revit.RS.Common.Client.Helper {
    /// <summary>
    /// Interface predefines the methods to query information from CacheModelProvider class, mainly uses on client side.
    /// </summary>
    /// <remarks>
    /// Different from ICacheModelManager, the implementation of this interface most likely involves some kind of data structure,
    /// such as List, Dictionary and HashTable.
    /// </remarks>
    public interface ICacheModelProvider {
        #region Public Methods

        /// <summary>
        /// Check if specific version as the same as the latest version in cache model.
        /// </summary>
        /// <param name="version">The version to compare.</param>
        /// <returns>True if they are same, false otherwise.</returns>
        bool HasVersion( ModelVersion version );
        #endregion
    }
}
