// Stand-in for the model extractor program's libraries: IDbManagerBase, a property database.
namespace RVT2LMV
{
    public interface IDbManagerBase
    {
        string Path { get; }
    }
}
