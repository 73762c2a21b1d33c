// Stand-in for the CAD platform's application API: an open drawing.
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        internal Document(string name)
        {
            Name = name;
            Database = new Database(name);
            Editor = new Editor();
        }

        public string Name { get; internal set; }
        public Database Database { get; }
        public Editor Editor { get; }

        public event DrawingOpenEventHandler BeginDwgOpen;

        internal void RaiseBeginDwgOpen(string fileName)
        {
            BeginDwgOpen?.Invoke(this, new DrawingOpenEventArgs(fileName));
        }
    }
}
