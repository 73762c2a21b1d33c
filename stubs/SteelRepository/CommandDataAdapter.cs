// Stand-in for the steel host's database repository library: a data adapter that fills from its select command.
using System.Data.Common;

namespace ASRepository
{
    public class CommandDataAdapter : DbDataAdapter
    {
    }
}
