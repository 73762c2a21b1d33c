// Stand-in for the CAD host's data-model API: SpatialFieldManager, a view's analysis results: registered schemas and primitives holding domain points and values.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class SpatialFieldManager : Element
    {
        public class Primitive
        {
            public object Geometry { get; internal set; }
            public FieldDomainPoints Domain { get; internal set; }
            public FieldValues Values { get; internal set; }
            public int ResultIndex { get; internal set; }
        }

        private readonly Dictionary<int, AnalysisResultSchema> m_results = new Dictionary<int, AnalysisResultSchema>();
        private int m_nextResult;
        private int m_nextPrimitive;

        public static SpatialFieldManager GetSpatialFieldManager(View view) =>
            view.Document.Elements.OfType<SpatialFieldManager>().FirstOrDefault(m => m.OwnerViewId == view.Id);

        public static SpatialFieldManager CreateSpatialFieldManager(View view, int numberOfMeasurements)
        {
            if (GetSpatialFieldManager(view) != null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The view already has a spatial field manager.", "view");
            return view.Document.CreateElement(new SpatialFieldManager { OwnerViewId = view.Id, NumberOfMeasurements = numberOfMeasurements, Name = "Spatial Field Manager" });
        }

        public int NumberOfMeasurements { get; private set; }

        public IList<string> MeasurementNames { get; private set; } = new List<string>();

        public IList<string> MeasurementDescriptions { get; private set; } = new List<string>();

        public XYZ LegendPosition { get; set; } = XYZ.Zero;

        public ElementId LegendTextTypeId { get; set; } = ElementId.InvalidElementId;

        public Dictionary<int, Primitive> Primitives { get; } = new Dictionary<int, Primitive>();

        public void SetMeasurementNames(IList<string> names) => MeasurementNames = new List<string>(names);

        public void SetMeasurementDescriptions(IList<string> descriptions) => MeasurementDescriptions = new List<string>(descriptions);

        public int RegisterResult(AnalysisResultSchema schema)
        {
            m_results[m_nextResult] = schema;
            return m_nextResult++;
        }

        public IList<int> GetRegisteredResults() => m_results.Keys.ToList();

        public AnalysisResultSchema GetResultSchema(int index) =>
            m_results.TryGetValue(index, out var schema) ? schema : throw new Autodesk.Revit.Exceptions.ArgumentException("No result registered at this index.", "index");

        public void SetResultSchema(int index, AnalysisResultSchema schema)
        {
            GetResultSchema(index);
            m_results[index] = schema;
        }

        public int AddSpatialFieldPrimitive() => Add(null);

        public int AddSpatialFieldPrimitive(Reference reference) => Add(reference);

        /// <summary>
        /// The transform argument is ignored in this stub, so the primitive keeps the curve exactly
        /// as given; the host's own method uses the transform to place the curve.
        /// </summary>
        public int AddSpatialFieldPrimitive(Curve curve, Transform transform) => Add(curve);

        /// <summary>
        /// The transform argument is ignored here too, so the face is stored untransformed, whereas
        /// the host applies the transform to the face.
        /// </summary>
        public int AddSpatialFieldPrimitive(Face face, Transform transform) => Add(face);

        private int Add(object geometry)
        {
            Primitives[m_nextPrimitive] = new Primitive { Geometry = geometry };
            return m_nextPrimitive++;
        }

        public void UpdateSpatialFieldPrimitive(int index, FieldDomainPoints domain, FieldValues values, int resultIndex)
        {
            if (!Primitives.TryGetValue(index, out var primitive))
                throw new Autodesk.Revit.Exceptions.ArgumentException("No primitive at this index.", "index");
            GetResultSchema(resultIndex);
            if (domain.Count != values.Count)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The numbers of domain points and values differ.", "domain");
            primitive.Domain = domain;
            primitive.Values = values;
            primitive.ResultIndex = resultIndex;
        }

        public void RemoveSpatialFieldPrimitive(int index) => Primitives.Remove(index);

        public void Clear() => Primitives.Clear();

        /// <summary>The view's legend: the manager itself stands for it here.</summary>
        public Element GetLegend() => this;
    }
}
