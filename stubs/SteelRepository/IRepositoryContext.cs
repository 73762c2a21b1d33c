// Stand-in for the steel host's database repository library: the context a repository works in (no members called).
namespace ASRepository
{
    public interface IRepositoryContext
    {
    }
}
