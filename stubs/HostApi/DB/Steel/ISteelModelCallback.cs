// Stand-in for the CAD host's data-model API: ISteelModelCallback, what the host asks of the steel fabrication model link (the members it calls).
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Steel
{
    public interface ISteelModelCallback
    {
        /// <summary>The cutting planes of the features that shorten the fabrication beam of the element.</summary>
        void GetBeamModifiersGeometry(Document doc, ElementId id, out IList<Plane> planes);

        /// <summary>The beam's frame (in feet) and the intervals its contour notches and holes remove, in that frame.</summary>
        void GetBeamContourCutVoidIntervals(Document doc, ElementId id, out XYZ beamStartOut, out XYZ beamDirOut,
            out XYZ beamYAxisOut, out XYZ beamZAxisOut, out IList<SteelBeamVoidInterval> voidIntervals);

        /// <summary>Makes the steel objects of the elements (framing, connections); the ids of those that could not be made.</summary>
        IList<ElementId> AddFabricationData(Document doc, IList<ElementId> arrIds, bool forceExecutionOfDelayedTasks);

        /// <summary>A connection's type or input elements changed; true when its steel joint was updated.</summary>
        bool ConnectionTypeOrInputChanged(Document doc, ElementId connectionId, bool bTypeChanged);

        /// <summary>Elements were deleted (with the unique ids of their steel objects).</summary>
        void ElementsDeleted(Document doc, IList<ElementId> arrIdsDeleted, IList<System.Guid> arrUidsDeleted);

        /// <summary>The document is saved: the steel model is saved with it.</summary>
        bool SaveModelData(Document doc);

        /// <summary>Before and after the document synchronises with its central model.</summary>
        bool PrepareForCheckin(Document doc);

        void CheckinEnded(Document doc);
    }
}
