// Stand-in for the steel host's geometry COM library: the creatable vertex-data class.
namespace DSCGEOMCOMLib
{
    public class vertexInfoClass : vertexInfo
    {
    }
}
