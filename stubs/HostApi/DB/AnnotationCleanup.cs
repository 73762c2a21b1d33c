// Stand-in for the CAD host's data-model API: AnnotationCleanup, the host's overlap cleanup of annotations and its view images.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class AnnotationCleanup
    {
        // A blank 1 x 1 white PNG: the stand-in has no renderer.
        private const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==";

        /// <summary>
        /// Moves the view's text notes (the given ones, or all when none are given) so that no two outlines overlap:
        /// in id order, a note overlapping one already placed moves straight down below it. Returns the moved notes.
        /// </summary>
        public static IList<ElementId> CleanupAnnotations(View view, IList<ElementId> elementIds)
        {
            Document document = view.Document;
            var notes = (elementIds != null && elementIds.Count > 0 ? elementIds.Select(document.GetElement) : document.Elements)
                .OfType<TextNote>().Where(n => n.Location is LocationPoint).OrderBy(n => n.Id.Value).ToList();
            var placed = new List<(double Left, double Top, double Right, double Bottom)>();
            var moved = new List<ElementId>();
            foreach (TextNote note in notes)
            {
                IList<XYZ> outline = AnnotationMultipleAlignmentUtils.GetAnnotationOutlineWithoutLeaders(note);
                double left = outline[0].X, top = outline[0].Y, right = outline[2].X, height = outline[0].Y - outline[2].Y;
                double drop = 0;
                while (placed.FirstOrDefault(p => left < p.Right && right > p.Left && top - drop > p.Bottom && top - drop - height < p.Top) is var hit && hit != default)
                    drop = top - hit.Bottom;
                if (drop > 0)
                {
                    AnnotationMultipleAlignmentUtils.MoveWithAnchoredLeaders(note, new XYZ(0, -drop, 0));
                    moved.Add(note.Id);
                }
                placed.Add((left, top - drop, right, top - drop - height));
            }
            return moved;
        }

        /// <summary>Renders the view (with or without its annotations) to an image; here a blank one.</summary>
        public static AnnotationCleanupImageData GenerateBitmapForView(View view, bool hideAnnotations) =>
            new AnnotationCleanupImageData(BlankPng, Transform.Identity);

        /// <summary>Writes the annotations' outlines as CSV for diagnosis; the stand-in writes nothing.</summary>
        public static void DumpCSV(View view, IList<ElementId> elementIds)
        {
        }

        /// <summary>Writes an image of the overlaps for diagnosis; the stand-in has no renderer.</summary>
        public static void DumpOverlapBitmap(View view, IList<ElementId> elementIds)
        {
        }

        /// <summary>Writes an image with the annotations' boxes for diagnosis; the stand-in has no renderer.</summary>
        public static void DumpBitmapWithBBoxes(View view, IList<ElementId> elementIds)
        {
        }

        /// <summary>Writes zoomed images of the tagged elements; the stand-in has no renderer.</summary>
        public static void DumpZoomedBitmapsForTagged(View view)
        {
        }

        /// <summary>Writes zoomed images of the given hosts; the stand-in has no renderer.</summary>
        public static void DumpZoomedBitmapsForHosts(View view, IList<ElementId> hostIds)
        {
        }

        /// <summary>Tells the host the categories to clean changed; the stand-in keeps no cache of them.</summary>
        public static void CategoriesToCleanChanged(Document document)
        {
        }
    }
}
