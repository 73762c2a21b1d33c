/*
 * Entry point that builds an RfaCreator from the Revit application, the file names and the unit
 * flag, runs it once, and disposes it even when Run throws.
 */
using Autodesk.Revit.ApplicationServices;

namespace InventorToRFA
{
    public static class InventorToRFA
    {
        static public void CreateRFA
        (
            Application application,
            string outputFileName,
            string dwgFileName, 
            string optionsFileName,
            bool metricUnits
        )
        {
            using (RfaCreator creator = new RfaCreator(application, outputFileName, dwgFileName, optionsFileName, metricUnits))
            {
                creator.Run();
            }
        }
    }
}
