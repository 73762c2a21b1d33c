// Stand-in for the precast library's localisation (JalranixLocalisation.Localisation): texts stay as their keys, forms keep their texts.
namespace JalranixLocalisation
{
    public static class Localisation
    {
        public static string Localise(string key) => key;

        public static void Localise(System.Windows.Forms.Control control)
        {
        }
    }
}
