// Stand-in for the steel host's roots COM library: the creatable unit class.
namespace DSCROOTSCOMLib
{
    public class UnitClass : Unit
    {
    }
}
