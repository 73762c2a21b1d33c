// Stand-in for the CAD platform's data-model API: a drawing database.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Database
    {
        public Database(string filename) { Filename = filename; }

        public string Filename { get; private set; }

        /// <summary>Count of unsaved changes (the DBMOD system variable).</summary>
        public int Modified { get; set; }

        public void SaveAs(string fileName, DwgVersion version)
        {
            System.IO.File.WriteAllText(fileName, "");
            Filename = fileName;
            Modified = 0;
        }
    }
}
