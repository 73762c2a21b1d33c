// Stand-in for the steel host's managed API: the model objects library: the reactor on the drawing database.
namespace ASObjectsMgd
{
    public class DatabaseReactor
    {
    }
}
