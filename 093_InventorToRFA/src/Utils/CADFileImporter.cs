/*
 * Imports a DWG or SAT file into a Revit document inside one transaction and places it with a
 * given transform. ImportCADFile picks the format from the file extension, switches printable
 * non-3D views to hidden-line display when isRFA is set, finds or creates a 3D view, and then
 * calls the DWG or SAT import routine. Both import routines pass the new element's id to
 * TransformImported, which makes a transformed copy and deletes the original. Views are looked up
 * through the injected IRevitObjectFactory, while import, copy and delete go through the Document
 * passed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.Revit.DB;

namespace InventorToRFA.Utils
{
    internal class CADFileImporter
    {
        /// <summary>
        /// Supplies element collectors and new isometric views to the view helpers; set once in the
        /// constructor.
        /// </summary>
        private readonly IRevitObjectFactory _revitObjectFactory;

        #region Constructors

        public CADFileImporter(IRevitObjectFactory revitObjectFactory)
        {
            _revitObjectFactory = revitObjectFactory;
        }

        #endregion Constructors

        #region Public Interface

        /// <summary>
        /// The extension is compared case-insensitively, so "Part.SAT" is taken as SAT, and
        /// "part.step" returns false before any transaction is opened. Otherwise the result is true
        /// only when a 3D view was found or created; the transaction is committed either way, so
        /// display style changes made before a failed view lookup are kept.
        /// </summary>
        public bool ImportCADFile(string dwgFilePath, Document revitDocument, Autodesk.Revit.DB.Transform transform, bool isRFA)
        {
            var ext = Path.GetExtension(dwgFilePath);
            var isDwg = string.Equals(ext, ".dwg", StringComparison.OrdinalIgnoreCase);
            var isSat = string.Equals(ext, ".sat", StringComparison.OrdinalIgnoreCase);

            if (!isDwg && !isSat)
                return false;

            using var trans = new RevitTransaction(revitDocument, "Import CAD file");

            if (isRFA) // make 2D views DisplayStyle 3D so import is visible
            {
                Patch2DViews(_revitObjectFactory);
            }

            View3D view3d = GetAny3DView(_revitObjectFactory, isRFA); // finds or creates an isometric or other 3D view to import into
            // With isRFA set and no 3D view in the document, nothing is created, so view3d is null
            // and no import happens.
            if (view3d != null)
            {
                if (isDwg)
                {
                    ImportDWGToView3D(revitDocument, dwgFilePath, view3d, transform);
                }
                else if (isSat)
                {
                    ImportSATToView3D(revitDocument, dwgFilePath, view3d, transform);
                }
            }

            trans.Commit();
            return view3d != null;
        }

        #endregion Public Interface

        #region Internal Implementation

        /// <summary>
        /// Only views that are not 3D, can be printed and allow their display style to change are
        /// set to hidden-line; all other views keep their style.
        /// </summary>
        static private void Patch2DViews(IRevitObjectFactory revitObjectFactory)
        {
            var collector = revitObjectFactory.NewFilteredElementCollector();
            collector.OfClass(typeof(View));
            var views = collector.ToElements();
            foreach (View v in views)
            {
                if (v.ViewType != ViewType.ThreeD &&
                    v.CanBePrinted &&
                    v.CanModifyDisplayStyle())
                {
                    Logger.Log("Patching 2D View: " + v.Name);
                    v.DisplayStyle = DisplayStyle.HLR;
                }
            }
        }

        /// <summary>
        /// Takes the first ThreeD view the collector returns: any such view for isRFA, otherwise
        /// only one that can be printed. A new isometric view is created only when isRFA is false
        /// and none qualifies. Whatever view is chosen is switched to realistic display if its
        /// style can be changed.
        /// </summary>
        private View3D GetAny3DView(IRevitObjectFactory revitObjectFactory, bool isRFA)
        {
            View3D view3d = null;

            var collector = revitObjectFactory.NewFilteredElementCollector();
            collector.OfClass(typeof(View3D));
            var views3d = collector.ToElements();
            foreach (View3D v in views3d)
            {
                if (v.ViewType == ViewType.ThreeD)
                {
                    if (isRFA) // any old 3d view will do
                    {
                        view3d = v;
                        break;
                    }
                    else if (v.CanBePrinted) // probably "Isometric"
                    {
                        view3d = v;
                        break;
                    }
                }
            }

            if (view3d != null) // found an acceptable 3d view
            {
                Logger.Log("Using 3D View: " + view3d.Name);
            }

            if (!isRFA && view3d == null) // didn't find a 3d view so create one
            {
                view3d = CreateISOView(revitObjectFactory);
            }

            if (view3d?.CanModifyDisplayStyle() == true)
            {
                view3d.DisplayStyle = DisplayStyle.Realistic;
            }
            return view3d;
        }

        /// <summary>
        /// First throws InvalidOperationException if the document has no three-dimensional view
        /// family type; the as-cast cannot give null because the collector is already limited to
        /// ViewFamilyType.
        /// </summary>
        static private View3D CreateISOView(IRevitObjectFactory revitObjectFactory)
        {
            var collector = revitObjectFactory.NewFilteredElementCollector();
            collector = collector.OfClass(typeof(ViewFamilyType));
            var viewFType = collector.ToElements()
                .Select(elem => new { elem, vtype = elem as ViewFamilyType })
                    .Where(d => d.vtype.ViewFamily == ViewFamily.ThreeDimensional)
                        .Select(d => d.vtype);

            var view3d = revitObjectFactory.CreateIsometric(viewFType.First().Id);
            Logger.Log("Created 3D View: " + view3d.Name);
            return view3d;
        }

        private void ImportDWGToView3D(Document revitDocument, string dwgFilePath, View3D view3D, Autodesk.Revit.DB.Transform transform)
        {
            DWGImportOptions options = new DWGImportOptions
            {
                AutoCorrectAlmostVHLines = true
            };

            Logger.Log("Importing " + dwgFilePath + " into view " + view3D.Name);

            revitDocument.Import(dwgFilePath, options, view3D, out ElementId elemId);
            TransformImported(revitDocument, transform, elemId);
        }

        private void ImportSATToView3D(Document revitDocument, string satFilePath, View3D view3D, Autodesk.Revit.DB.Transform transform)
        {
            SATImportOptions options = new SATImportOptions
            {
                AutoCorrectAlmostVHLines = true
            };

            Logger.Log("Importing " + satFilePath + " into view " + view3D.Name);

            var elemId = revitDocument.Import(satFilePath, options, view3D);
            TransformImported(revitDocument, transform, elemId);
        }

        /// <summary>
        /// Assumes the id resolves to an element, since elem is used without a null check.
        /// </summary>
        static void UnpinElement(Document revitDocument, ElementId elemId)
        {
            Element elem = revitDocument.GetElement(elemId);
            if (elem.Pinned)
                elem.Pinned = false;
        }

        /// <summary>
        /// Returns without changes for a null or invalid id. The copy uses a clone of transform
        /// with its origin zeroed, so it applies only the basis part about the model origin; the
        /// copies are then shifted by transform.Origin and the imported original is deleted. For a
        /// 90° turn about Z with origin (10, 0, 0), the import is turned about (0, 0, 0) and then
        /// moved 10 units along X.
        /// </summary>
        static void TransformImported(Document revitDocument, Autodesk.Revit.DB.Transform transform, ElementId elemId)
        {
            if (null == elemId || elemId == ElementId.InvalidElementId)
                return;

            UnpinElement(revitDocument, elemId);

            Autodesk.Revit.DB.Transform Identity = new Autodesk.Revit.DB.Transform(transform);
            Identity.Origin = new XYZ();

            List<ElementId> idsToCopy = new List<ElementId> { elemId };
            CopyPasteOptions cpOptions = new CopyPasteOptions();
            var copiedIds = ElementTransformUtils.CopyElements(revitDocument, idsToCopy, revitDocument, Identity, cpOptions);

            // I know this is confusing. The first move gets them all back to origin - the second move is the actual translate.
            ElementTransformUtils.MoveElements(revitDocument, copiedIds, transform.Origin);

            revitDocument.Delete(elemId);
        }
        #endregion Internal Implementation
    }
}
