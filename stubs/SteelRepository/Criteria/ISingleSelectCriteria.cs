// Stand-in for the steel host's database repository library: a criterion that selects one row (columns that must equal values).
namespace ASRepository.Criteria
{
    public interface ISingleSelectCriteria<T>
    {
        string[] Columns { get; }
        object[] Values { get; }
    }
}
