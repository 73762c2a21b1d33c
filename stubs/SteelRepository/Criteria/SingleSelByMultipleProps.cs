// Stand-in for the steel host's database repository library: selects the row whose columns equal the values.
namespace ASRepository.Criteria
{
    public class SingleSelByMultipleProps<T> : ISingleSelectCriteria<T>
    {
        public SingleSelByMultipleProps(string[] propertyNames, object[] values)
        {
            Columns = propertyNames;
            Values = values;
        }

        public string[] Columns { get; }
        public object[] Values { get; }
    }
}
