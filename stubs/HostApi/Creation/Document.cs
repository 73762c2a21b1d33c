// Stand-in for the CAD host's data-model API: Creation.Document, the factory of a project's elements (the members the parts call).
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public class Document
    {
        private readonly Autodesk.Revit.DB.Document m_document;

        internal Document(Autodesk.Revit.DB.Document document) => m_document = document;

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            if (symbol == null || !symbol.IsActive)
                throw new Autodesk.Revit.Exceptions.ArgumentException(new Autodesk.Revit.Exceptions.FunctionId(), "The symbol is not active.", "symbol");
            var instance = new FamilyInstance();
            m_document.CreateElement(instance);
            instance.TypeId = symbol.Id;
            instance.Name = symbol.Name;
            instance.Location = new LocationPoint(location);
            return instance;
        }
    }
}
