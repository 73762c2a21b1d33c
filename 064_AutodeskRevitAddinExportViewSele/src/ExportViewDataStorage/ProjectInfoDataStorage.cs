/*
 * Binds the StandaloneDataStorage base to a document's ProjectInfo element by supplying its
 * element type, the element itself and a fixed schema GUID.
 */
using DB = Autodesk.Revit.DB;

using System;

namespace Autodesk.Revit.Addin.ExportViewSelector.ExportViewDataStorage
{
    /// <summary>
    /// A ProjectInfo Revit DataStorage manager.
    /// </summary>
    internal class ProjectInfoDataStorage : StandaloneDataStorage
    {
        #region Class Constructors
        public ProjectInfoDataStorage( Autodesk.Revit.DB.Document activeDoc) : base(activeDoc)
        {
        }

        #endregion

        #region Protected functions

        override protected Type DataStorageType => typeof( Autodesk.Revit.DB.ProjectInfo );

        override protected Autodesk.Revit.DB.Element CreateDataStorageElement()
        {
            // Hands back the document's existing project information element, so no new element is
            // made here.
            return Document.ProjectInformation;
        }


        #endregion

        #region Properties
        /// <summary>
        /// The backing field is static and readonly, so every instance reports the same GUID.
        /// </summary>
        override protected Guid SchemaGuid => mGuid;
        #endregion

        #region Variables

        // GUIDs
        private static readonly Guid mGuid = new Guid("{DDD8FCBA-2A8F-43B3-BD13-7546FE6DDA20}");
        #endregion
    }

}
