// Stand-in for the precast library: ItDowelsAndTubesSetting, the families of the dowels and tubes of one element width.
namespace Jalranix.RPCA.PrecastWall.DowelsAndTubes
{
    public class ItDowelsAndTubesSetting
    {
        public string topFamily;
        public string topFamilyType;
        public string bottomFamily;
        public string bottomFamilyType;
    }
}
