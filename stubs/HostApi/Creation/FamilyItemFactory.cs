// Stand-in for the CAD host's data-model API: Creation.FamilyItemFactory, the factory of a family document's elements (the members the parts call).
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class FamilyItemFactory
    {
        private readonly Autodesk.Revit.DB.Document m_document;

        internal FamilyItemFactory(Autodesk.Revit.DB.Document document) => m_document = document;

        /// <summary>A plane through the two ends and the cut vector; its normal is (free - bubble) x cut.</summary>
        public ReferencePlane NewReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View pView)
        {
            XYZ normal = freeEnd.Subtract(bubbleEnd).CrossProduct(cutVec);
            if (normal.IsZeroLength())
                throw new Autodesk.Revit.Exceptions.ArgumentException(new Autodesk.Revit.Exceptions.FunctionId(), "The ends and the cut vector do not span a plane.", "cutVec");
            var plane = new ReferencePlane { BubbleEnd = bubbleEnd, FreeEnd = freeEnd, Normal = normal.Normalize() };
            m_document.CreateElement(plane);
            return plane;
        }
    }
}
