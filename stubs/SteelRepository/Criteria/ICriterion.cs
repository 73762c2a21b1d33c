// Stand-in for the steel host's database repository library: a selection criterion (columns that must equal values).
namespace ASRepository.Criteria
{
    public interface ICriterion<T>
    {
        string[] Columns { get; }
        object[] Values { get; }
    }
}
