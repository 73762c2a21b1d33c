using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace eTransmitForRevitDB
{
    public delegate void FileAddedHandler(object sender, FileEventArgs e);

    /// <summary>Whether a file of the package has been copied yet.</summary>
    public enum FileTransmissionStatus
    {
        NotTried,
        Succeeded,
        Failed
    }

    /// <summary>Why a file could not be copied into the package.</summary>
    public enum TransmissionFailureType
    {
        NoFailure,
        FileNotFound,
        FileAlreadyExists,
        DirectoryNotWritable,
        RevitServerFileInUse,
        RevitServerError,
        UnableToRepathLinks,
        UnknownError
    }

    /// <summary>What went wrong while looking a file up for the graph.</summary>
    public enum InspectionFailureType
    {
        NoFailure,
        FileNotFound
    }

    /// <summary>The outcome of opening, cleaning and saving a copied model.</summary>
    public enum UpgradeFailureType
    {
        UpgradeNotSelected,
        UpgradeSucceeded,
        UnableToOpenDocument,
        UnableToPurgeUnused,
        UnableToDeleteSheets,
        UnableToDeleteViewsNotOnSheets,
        UnableToCloseDocument,
        UnableToDeleteBackups,
        UnableToSaveDocument
    }

    /// <summary>What a callback handler asks for after a failed file.</summary>
    public enum ErrorHandlerResult
    {
        SkipThisFile,
        RetryThisFile,
        CancelOperation
    }

    /// <summary>Which views the upgrade keeps.</summary>
    public enum SheetOptions
    {
        AllViews,
        OnlyViewsOnSheets,
        SelectTypes
    }

    /// <summary>The view types the user chose to leave out of the package.</summary>
    public class CustomizedViewTypes
    {
        private readonly List<ViewType> m_excluded = new List<ViewType>();

        public CustomizedViewTypes(IEnumerable<ViewType> excluded = null)
        {
            if (excluded != null)
                m_excluded.AddRange(excluded);
        }

        public List<ViewType> getExcludedviews() { return m_excluded; }
    }
}
