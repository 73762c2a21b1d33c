// Stands in for the coordination-model reader: CoordinationModelDBManagement, the reader's handle elements in a document (none here: the reader makes none).
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModel.Navisworks.Application
{
    public static class CoordinationModelDBManagement
    {
        public static IList<Element> GetHandlesFromDocument(Document document) => new List<Element>();

        public static IList<Element> GetHandleInstancesFromDocument(Document document) => new List<Element>();

        public static bool IsHandleLoaded(Element handle) => false;
    }
}
