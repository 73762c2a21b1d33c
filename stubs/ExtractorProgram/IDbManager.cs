// Stand-in for the model extractor program's libraries: IDbManager, the property database a document's derivatives write to.
namespace RVT2LMV
{
    public interface IDbManager
    {
        void BeginTransaction();
        void OnExportViewableIdToDb(string elementUniqueId, string viewUniqueId);
        void CommitTransaction();
    }
}
