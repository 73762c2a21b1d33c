// Stand-in for the CAD host's data-model API: the host's SteelModelManager, where the steel fabrication model link registers its callback.
namespace Autodesk.Revit.DB.Steel
{
    public class SteelModelManager
    {
        private static readonly SteelModelManager s_instance = new SteelModelManager();
        private ISteelModelCallback m_callback;

        public static SteelModelManager GetInstance() => s_instance;

        /// <summary>Registers the callback the host calls for the steel fabrication model (one at a time; null removes it).</summary>
        public void SetSteelModelCallback(ISteelModelCallback callback) => m_callback = callback;

        public ISteelModelCallback GetSteelModelCallback() => m_callback;
    }
}
