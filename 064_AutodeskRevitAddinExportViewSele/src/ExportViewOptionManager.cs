using Autodesk.Revit.DB;
using System.Collections.Generic;
using Autodesk.Revit.Addin.ExportViewSelector.ExportViewDataStorage;

namespace Autodesk.Revit.Addin.ExportViewSelector
{
    /// <summary>
    /// A manager to store/retrieve options, and provide user access of the options
    /// </summary>
    internal class ExportViewOptionManager
    {
        #region Class Constructors

        /// <summary>
        /// The constructor of a ExportViewOptionManager
        /// </summary>
        private ExportViewOptionManager()
        {
            // Private construction together with Instance keeps one shared manager, so every
            // caller sees whichever document was passed to Initialize last.
            Reset();
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Initialize the ExportViewOptionManager with a Revit document
        /// </summary>
        /// <param name="activeDocument">A Revit Autodesk.Revit.DB.Document</param>
        /// <returns>
        /// Whether the ExportViewOptionManager is initialized successfully
        /// </returns>
        public bool Initialize(Document activeDocument)
        {
            // A null document leaves the previous state untouched rather than clearing it.
            if (activeDocument == null)
            {
                return false;
            }

            // Initialize DataStorage manager
            Reset();
            // Reset first clears the document, but the storage setter ignores null, so the earlier
            // storage object stays until it is replaced on the next line.
            ActiveDocument = activeDocument;

            // A new storage object is built for each Initialize call, so it always follows the
            // document just passed in.
            ExportViewDataStorage = new ProjectInfoDataStorage(activeDocument);

            return true;
        }

        /// <summary>
        /// Reset the ExportViewOptionManager
        /// </summary>
        public void Reset()
        {
            ExportViewDataStorage = null;
            ActiveDocument = null;
        }

        /// <summary>
        /// Set export option to a view in the ExportViewOptionManager
        /// </summary>
        /// <param name="view">A Revit Autodesk.Revit.DB.View to set export option</param>
        /// <param name="isExport">Whether to export the view</param>
        /// <returns>
        /// Whether the set operation is successful
        /// </returns>
        public bool SetExportOption(Autodesk.Revit.DB.View view, bool isExport)
        {
            // Without storage nothing is written, and the caller receives false.
            if (!IsInitialized)
            {
                return false;
            }

            return ExportViewDataStorage.SetExportOption(view, isExport);
        }

        /// <summary>
        /// Get export option of a view
        /// </summary>
        /// <param name="view">A Revit Autodesk.Revit.DB.View</param>
        /// <returns>
        /// Whether to export the view.
        /// False if the export option has not been set.
        /// False if the ExportViewOptionManager is not initialized.
        /// False if there is nothing found in the ExportViewOptionManager.
        /// False if the view is null or invalid.
        /// </returns>
        public bool GetExportOption(Autodesk.Revit.DB.View view)
        {
            if (!IsInitialized)
            {
                return false;
            }

            return ExportViewDataStorage.GetExportOption(view);
        }

        /// <summary>
        /// Check whether the ExportViewOptionManager can retrieve options
        /// </summary>
        /// <returns>
        /// Whether the ExportViewOptionManager can retrieve options
        /// </returns>
        public bool CanRetrieveOptions()
        {
            if (!IsInitialized)
            {
                return false;
            }

            // The document is passed again on every call, since the storage object does not read
            // it from this manager.
            return ExportViewDataStorage.CanRetrieveOptions(ActiveDocument);
        }

        /// <summary>
        /// Get Views to be exported
        /// </summary>
        /// <returns>
        /// A List of Autodesk.Revit.DB.View to be exported
        /// </returns>
        public List<Autodesk.Revit.DB.View> GetExportViews()
        {
            List<Autodesk.Revit.DB.View> res = new List<Autodesk.Revit.DB.View>();

            // An uninitialized manager or a document without stored options gives an empty list,
            // never null.
            if (!IsInitialized || !ExportViewDataStorage.CanRetrieveOptions(ActiveDocument))
            {
                return res;
            }

            return ExportViewDataStorage.GetExportViews(ActiveDocument);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Whether the ExportViewOptionManager is initialized successfully
        /// </summary>
        public bool IsInitialized => (ExportViewDataStorage != null);

        /// <summary>
        /// The singleton instance of ExportViewOptionManager
        /// </summary>
        public static ExportViewOptionManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new ExportViewOptionManager();
                }

                return mInstance;
            }
        }

        /// <summary>
        /// The DataStorage manager
        /// </summary>
        private IExportViewDataStorage ExportViewDataStorage
        {
            get
            {
                return mExportViewDataStorage;
            }
            set
            {
                // Null assignments are dropped, so Reset cannot clear storage once it has been
                // set.
                if (value == null)
                {
                    return;
                }

                mExportViewDataStorage = value;
            }
        }

        /// <summary>
        /// The Revit document where export options are stored and retrieved
        /// </summary>
        private Autodesk.Revit.DB.Document ActiveDocument
        {
            get
            {
                return mActiveDocument;
            }
            set
            {
                mActiveDocument = value;
            }
        }

        #endregion

        #region Variables
        /// <summary>
        /// A singleton instance of the ExportViewOptionManager
        /// </summary>
        private static ExportViewOptionManager mInstance;

        /// <summary>
        /// The Revit document where export options are stored and retrieved
        /// </summary>
        private Autodesk.Revit.DB.Document mActiveDocument;

        /// <summary>
        /// The DataStorage manager
        /// </summary>
        private IExportViewDataStorage mExportViewDataStorage;

        #endregion
    }
}
