// Stand-in for the CAD host's data-model API: PipeSegment, a pipe material and schedule with its sizes (the model's MEPSize elements whose SegmentId is this id).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeSegment : Element
    {
        public double Roughness { get; set; }
        public ICollection<MEPSize> GetSizes() =>
            new FilteredElementCollector(Document).OfClass(typeof(MEPSize)).Cast<MEPSize>()
                .Where(s => s.SegmentId == Id.Value).OrderBy(s => s.NominalDiameter).ToList();
    }
}
