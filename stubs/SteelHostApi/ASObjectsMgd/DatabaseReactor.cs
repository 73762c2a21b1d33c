// Stand-in for the steel host's model objects library: the reactor that tells the panels about drawing database changes.
namespace ASObjectsMgd
{
    public class DatabaseReactor
    {
    }
}
