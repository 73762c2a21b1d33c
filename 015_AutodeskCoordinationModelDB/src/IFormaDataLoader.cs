using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Refactoring and some language as proposed by the Model Browser team.
    /// 
    /// What needs loading so that external resources can use the same loading code.
    /// </summary>
    internal interface IFormaDataLoader
    {
        /// <summary>
        /// Check CanHandle before calling Load with the same data.
        /// </summary>
        bool CanHandle(ExternalDataType data);

        CacheEntry Load(Document doc, ExternalDataType data);
    }
}
