using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;

namespace Autodesk.Revit.RS.Common.Client.Helper {
    /// <summary>
    /// Interface predefines the basic operations with cache/data model, mainly used on client side.
    /// </summary>
    /// <remarks>
    /// Different from ICacheModelProvider, the implementation of this interface most likely only involves some sort of file system,
    /// such as creating directories, checking existence, moving files, and copying files.
    /// </remarks>
    public interface ICacheModelManager {
        #region Public Methods

        /// <summary>
        /// Remove all resources from cache model.
        /// </summary>
        void Clear();

        /// <summary>
        /// Remove the resources specified in ModelDataResourceMap from cache model.
        /// </summary>
        /// <param name="map">The map contains resources to remove.</param>
        void RemoveObsolete( ModelDataResourceMap map );

        /// <summary>
        /// Append the resources specified in ModelDataResourceMap into cache model.
        /// </summary>
        /// <param name="map">The map contains resources to append.</param>
        void Append( ModelDataResourceMap map );

        #endregion

        #region Public Properties

        /// <summary>
        /// Get the latest version of cache model.
        /// </summary>
        ModelVersion LatestVersion { get; }

        #endregion
    }
}
