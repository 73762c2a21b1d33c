// Stand-in for the steel host's database repository library: a criterion that selects any number of rows.
namespace ASRepository.Criteria
{
    public interface ICriteria<T>
    {
    }
}
