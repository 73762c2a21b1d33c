using System;
using System.Linq;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.LightboxDB.UndoRedo
{
    /// <summary>
    /// Implementation of IGenericRepoHelperServer
    /// Revit server that helps undo / redo changes to the repository and similar things.
    /// </summary>
    internal class GenericRepoHelper : IGenericRepoHelperServer
    {
        /// <summary>
        /// The host identifies this server by this value, returned from GetServerId.
        /// </summary>
        public static Guid Uid = new Guid("81E674D2-368D-40C6-B90B-485476952EB5");

        /// <summary>
        /// Returns the description of this server.
        /// Implements the IExternalServer interface.
        /// </summary>
        public string GetDescription()
        {
            return "Generic repository helper server aims to help undo / redo changes to the repository and other similar actions.";
        }

        /// <summary>
        /// Returns the name of this server.
        /// Implements the IExternalServer interface.
        /// </summary>
        public string GetName()
        {
            return "Lightbox Repository Helper Server";
        }

        /// <summary>
        /// Returns the unique identifier of this server.
        /// Implements the IExternalServer interface.
        /// </summary>
        public Guid GetServerId()
        {
            return Uid;
        }
        /// <summary>
        /// Returns service id of this server.
        /// Implements the IExternalServer interface.
        /// </summary>
        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.GenericRepoHelperService;
        }

        /// <summary>
        /// Returns the vendor identifier of this server.
        /// Implements the IExternalServer interface.
        /// </summary>
        public string GetVendorId()
        {
            return "Autodesk";
        }

        /// <summary>
        /// Replays a stored change set. An id with no stored item does nothing. The in-memory
        /// changes are applied before storage is committed for the document's project.
        /// </summary>
        public void Redo(Autodesk.Revit.DB.Document doc, Guid id)
        {
            var item = RevitRepoStorageHelper.Instance.GetUndoItem(doc, id);
            if (item != null)
            {
                item.Changes.ApplyChanges();
                var lbProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                RevitRepoStorageHelper.Instance.CommitChanges(lbProjectId, item.Changes, false);

                // An empty change set skips the refresh, and it is also skipped when no
                // association UI proxy is set.
                if (item.Changes.Any())
                    LightboxClientManager.GetInstance().UIProxyAssocs?.LighboxReposUpdated(item.LBProjectId);
            }
        }

        /// <summary>
        /// Mirrors Redo: the in-memory changes are reverted first, then storage is rolled back for
        /// the document's project.
        /// </summary>
        public void Undo(Autodesk.Revit.DB.Document doc, Guid id)
        {
            var item = RevitRepoStorageHelper.Instance.GetUndoItem(doc, id);
            if (item != null)
            {
                item.Changes.UndoChanges();
                var lbProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                // The project id may be created here if the document does not have one yet.
                RevitRepoStorageHelper.Instance.UndoChanges(lbProjectId, item.Changes);

                // The UI is refreshed only when something was undone.
                if (item.Changes.Any() )
                    LightboxClientManager.GetInstance().UIProxyAssocs?.LighboxReposUpdated(item.LBProjectId);
            }
        }
    }
}
