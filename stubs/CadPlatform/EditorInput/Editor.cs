// Stand-in for the CAD platform's editor API: the command line of a document.
namespace Autodesk.AutoCAD.EditorInput
{
    public class Editor
    {
        public void WriteMessage(string message, params object[] parameter)
        {
            System.Console.Write(parameter.Length == 0 ? message : string.Format(message, parameter));
        }
    }
}
