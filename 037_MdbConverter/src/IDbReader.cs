using System.Data;

namespace MdbConverter
{
    /// <summary>
    /// A source database read into one DataSet that every output converter shares.
    /// </summary>
    interface IDbReader
    {
        DataSet GetDataset();
    }
}
