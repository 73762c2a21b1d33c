// Stand-in for the steel host's database repository library: selects every row.
namespace ASRepository.Criteria
{
    public class SelectAll<T> : ICriteria<T>
    {
    }
}
