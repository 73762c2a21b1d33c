/*
 * Revit commands for annotation cleanup. They run the cleanup inside a transaction or, when a flag
 * asks, dump diagnostics for the active view instead. Options are loaded into the static
 * AnnotationCleanupOptions settings and shown in a dialog. The bitmap methods render a view twice,
 * once with annotations and once without, and write the results under the configured basedirPath.
 * Bitmap data flows from GenerateBitmapDataForView through CreateResizedBitmap and
 * GenerateDifferenceBitmap into per-view, per-tag or per-host crops. Every output method depends
 * on basedirPath already being set in the options, usually by
 * LoadAndApplyAnnotationCleanupOptions.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using AnnotationCleanup.Properties;
using System;
using ApplicationException = Autodesk.Revit.Exceptions.ApplicationException;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace AnnotationCleanup
{
  internal class AnnotationCleanupCommands
  {
    #region Implementation
    /// <summary>
    /// The three dump flags are tested in order and the first true one wins, so dumpCSV takes
    /// precedence over both bitmap flags. Only the cleanup branch can commit. A dump branch leaves
    /// the started transaction uncommitted.
    /// </summary>
    internal static void CleanupAnnotations(UIDocument uiDoc, bool dumpCSV, bool dumpBitmap, bool dumpBBoxBitmap)
    {
      Document document = uiDoc.Document;
      if (document == null)
      {
        throw new InvalidOperationException("There is no active document.");
      }
      // The current selection is passed to every branch unchanged. It may be empty.
      var elementIds =
        uiDoc.Selection.GetElementIds().ToList<ElementId>();
      if (uiDoc.ActiveGraphicalView == null)
      {
        throw new InvalidOperationException("There is no active view.");
      }

      using (var transaction = new Transaction(document))
      {
        // This default text is what the user sees after any dump branch, and after a cleanup that
        // moved nothing.
        var sMessage = @"Finished.";
        transaction.Start(Resources.String_AnnotationsCleanup);
        try
        {
          IList<ElementId> ids = new List<ElementId>();
          if (dumpCSV)
          {
            Autodesk.Revit.DB.AnnotationCleanup.DumpCSV(uiDoc.ActiveGraphicalView, elementIds);
          }
          else if (dumpBitmap)
          {
            Autodesk.Revit.DB.AnnotationCleanup.DumpOverlapBitmap(uiDoc.ActiveGraphicalView, elementIds);
          }
          else if (dumpBBoxBitmap)
          {
            Autodesk.Revit.DB.AnnotationCleanup.DumpBitmapWithBBoxes(uiDoc.ActiveGraphicalView, elementIds);
          }
          else
          {
            // The stopwatch wraps only the cleanup call. For example, a 120 ms run returning 3 ids
            // reports "took 120 ms" and "3 moved annotations".
            var sw = Stopwatch.StartNew();

            ids = Autodesk.Revit.DB.AnnotationCleanup.CleanupAnnotations(uiDoc.ActiveGraphicalView, elementIds);

            var count = ids.Count;

            sw.Stop();
            var time = sw.ElapsedMilliseconds;
            sMessage = $@"CleanupAnnotations took {time} ms.
There are {count} moved annotations.";

            // With zero moved annotations nothing is committed, so the document gets no
            // transaction for a no-op run.
            if (count > 0)
            {
              transaction.Commit();
            }
          }
        }
        catch (ApplicationException e)
        {
          // Only Revit's ApplicationException is caught here. Any other exception type escapes
          // without this explicit rollback. The early return skips the final message dialog.
          transaction.RollBack();
          TaskDialog.Show("AnnotationCleanup", e.Message);
          return;
        }

        TaskDialog.Show("AnnotationCleanup", sMessage);
      }
    }


    /// <summary>
    /// Returns null when the id does not resolve to a category in this document.
    /// </summary>
    private static string GetCategoryNameFromId(Document document, ElementId catId)
    {
      return Category.GetCategory(document, catId)?.Name;
    }

    private static ElementId FindCategoryIdFromName(Document document, string categoryName)
    {
      // Matches on display name. SingleOrDefault yields null when no category has that name and
      // throws when more than one does.
      return document.Settings.Categories.Cast<Category>().Where(cat => cat.Name == categoryName).SingleOrDefault()?.Id;
    }

    private static string GetCategoryNamesFromCategoryIds(Document document, IList<ElementId> categoryIds)
    {
      // Ids that do not resolve to a named category are skipped. An empty id list produces an
      // empty string.
      return string.Join(", ", categoryIds.Select(id => GetCategoryNameFromId(document, id)).Where(name => !string.IsNullOrEmpty(name)));
    }

    private static List<ElementId> GetCategoryIdsFromCategoryNames(Document document, IList<string> catNames)
    {
      // Names with no matching category are dropped without notice, so the resulting list can be
      // shorter than the input.
      return catNames.Select(nn => FindCategoryIdFromName(document, nn)).Where(id => id != null).ToList();
    }

    internal static void LoadAndApplyAnnotationCleanupOptions(Document document)
    {
      // A null result leaves every current setting unchanged and shows no dialog.
      var options = AnnotationCleanupOptionsImpl.Parse();

      if (options == null)
      { 
        return;
      }
      
      // Pixel settings are applied unconditionally. Path settings below are applied only when
      // non-empty, so an empty value keeps the previously set path.
      AnnotationCleanupOptions.SetPpiOnSheet(options.PpiOnSheet);
      AnnotationCleanupOptions.SetZoomedPixelLength(options.ZoomedPixelLength);
      if (!string.IsNullOrEmpty(options.BasedirPath))
      {
        AnnotationCleanupOptions.SetBasedirPath(options.BasedirPath);
      }
      if (!string.IsNullOrEmpty(options.PythonPath))
      {
        AnnotationCleanupOptions.SetPythonPath(options.PythonPath);
      }
      // Category names are resolved against this document, so a name unknown to it is silently
      // excluded from the overlap ignore list.
      AnnotationCleanupOptions.SetCategoryIdsToIgnoreForOverlap(GetCategoryIdsFromCategoryNames(document, options.CategoryIdsToIgnoreForOverlap));
      // The reference view name is held on the application class rather than in
      // AnnotationCleanupOptions.
      AnnotationCleanupApplication.AnnotationsCleanupOptionsReferenceViewName = options.ReferenceViewName;
      AnnotationCleanupOptions.SetIgnoreSurfacePatterns(options.IgnoreSurfacePatterns);
      AnnotationCleanupOptions.SetIgnoreCutPatterns(options.IgnoreCutPatterns);
      AnnotationCleanupOptions.SetIgnoreHalftone(options.IgnoreHalftones);

      // Confirms the load by displaying the values now in effect.
      ShowLoadedAnnotationCleanupOptions(document);
    }

    /// <summary>
    /// Reads back the live static settings rather than the parsed file, so the dialog shows what
    /// the cleanup will actually use. Category ids are shown as names, and unresolved ones
    /// disappear from the list.
    /// </summary>
    internal static void ShowLoadedAnnotationCleanupOptions(Document document)
    {
      string message = "";
      message += $@"pixelsPerFoot:
	'{AnnotationCleanupOptions.GetPpiOnSheet()}'

";
      message += $@"zoomedPixelLength:
	'{AnnotationCleanupOptions.GetZoomedPixelLength()}'

";
      message += $@"basedirPath:
	'{AnnotationCleanupOptions.GetBasedirPath()}'

";
      message += $@"pythonPath:
	'{AnnotationCleanupOptions.GetPythonPath()}'

";
      message += $@"categoryIdsToIgnoreForOverlap:
	'{GetCategoryNamesFromCategoryIds(document, AnnotationCleanupOptions.GetCategoryIdsToIgnoreForOverlap())}'

";
      message += $@"referenceViewName:
	'{AnnotationCleanupApplication.AnnotationsCleanupOptionsReferenceViewName}'

";
      message += $@"ignoreSurfacePatterns:
	'{AnnotationCleanupOptions.GetIgnoreSurfacePatterns()}'

";
      message += $@"ignoreCutPatterns:
	'{AnnotationCleanupOptions.GetIgnoreCutPatterns()}'

";
      message += $@"ignoreHalftone:
	'{AnnotationCleanupOptions.GetIgnoreHalftone()}'

";

      TaskDialog.Show("AnnotationCleanup", message);
    }


    /// <summary>
    /// Throws Revit's InvalidOperationException without an active graphical view. Otherwise the
    /// whole dump is delegated to the API.
    /// </summary>
    internal static void GenerateZoomedBitmaps(UIDocument uiDoc)
    {
      if (uiDoc.ActiveGraphicalView == null)
      {
        throw new InvalidOperationException("There is no active view.");
      }

      Autodesk.Revit.DB.AnnotationCleanup.DumpZoomedBitmapsForTagged(uiDoc.ActiveGraphicalView);
    }

    /// <summary>
    /// Throws when basedirPath is unset. With deleteIfExists the existing directory and all its
    /// contents are removed recursively before being recreated. Every caller in this class passes
    /// false.
    /// </summary>
    internal static string GetAndCreateBaseOutputDir(bool deleteIfExists)
    {
      var basedirPath = AnnotationCleanupOptions.GetBasedirPath();
      if (string.IsNullOrEmpty(basedirPath))
      {
        throw new InvalidOperationException("The field 'basedirPath' is not set in options.");
      }
      if (deleteIfExists)
      {
        if (Directory.Exists(basedirPath))
        {
          Directory.Delete(basedirPath, true);
        }
      }
      if (!Directory.Exists(basedirPath))
      {
        Directory.CreateDirectory(basedirPath);
      }
      return basedirPath;
    }

    /// <summary>
    /// Fits the annotation-free bitmap onto a canvas the size of the annotated one. When sizes
    /// already match, the same input instance is returned rather than a new bitmap.
    /// </summary>
    internal static DirectBitmap CreateResizedBitmap(DirectBitmap dbmpHideAnnotations, DirectBitmap dbmpWithAnnotations, Transform trfWithAnnotations, Transform trfHideAnnotations, Color backgroundColor)
    {
      if (dbmpHideAnnotations.Width == dbmpWithAnnotations.Width && dbmpHideAnnotations.Height == dbmpWithAnnotations.Height)
      {
        return dbmpHideAnnotations;
      }

      // Create a new bitmap with the same size as the dbmpWithAnnotations and with the same background color

      var color = System.Drawing.Color.FromArgb(backgroundColor.Red, backgroundColor.Green, backgroundColor.Blue);
      // The offset is the difference between the two model-to-bitmap origins. For example, origin
      // X 50 with annotations and 20 without places the smaller image 30 pixels from the left. The
      // int casts below truncate, so 30.7 becomes 30.
      double backgroundLeftMargin = (trfWithAnnotations.Origin.X - trfHideAnnotations.Origin.X);
      double backgroundTopMargin = (trfWithAnnotations.Origin.Y - trfHideAnnotations.Origin.Y);

      // Uncovered pixels keep the cleared background color, so they match the view background in
      // the annotated render.
      var dbmpResized = new DirectBitmap(dbmpWithAnnotations.Width, dbmpWithAnnotations.Height);

      using (var graph = System.Drawing.Graphics.FromImage(dbmpResized.Bitmap))
      {
        // Draw the background color 
        graph.Clear(color);
        // Draw the original bitmap on the new bitmap
        graph.DrawImage(dbmpHideAnnotations.Bitmap, (int) backgroundLeftMargin, (int) backgroundTopMargin, dbmpHideAnnotations.Width, dbmpHideAnnotations.Height);
      }

      return dbmpResized;
    }

    /// <summary>
    /// Keeps the annotated pixel wherever the two renders differ and makes matching pixels
    /// transparent. For example, a white pixel in both becomes transparent, while a tag's black
    /// text over white stays black. The size check means callers must resize the hidden-annotation
    /// bitmap first.
    /// </summary>
    internal static DirectBitmap GenerateDifferenceBitmap(DirectBitmap dbmpWithAnnotations, DirectBitmap dbmpHideAnnotations)
    {
      // The annotationsTrf allows to transform any model point (x, y) into the corresponding pixel (x, y) in the returned transform bitmap.
      // The difference bitmap contains the bitmap of the view with all the annotations, overlaid on the same bitmap without the annotations, which allows to visualize the location of the annotations.

      if (dbmpWithAnnotations.Width != dbmpHideAnnotations.Width || dbmpWithAnnotations.Height != dbmpHideAnnotations.Height)
      {
        throw new InvalidOperationException("Invalid dimensions for bit map generated");
      }

      var dbmp = new DirectBitmap(dbmpWithAnnotations.Width, dbmpWithAnnotations.Height);
      for (int x = 0; x < dbmp.Width; x++)
      {
        for (int y = 0; y < dbmp.Height; y++)
        {
          System.Drawing.Color diff = dbmpWithAnnotations.GetPixel(x, y);
          if (diff == dbmpHideAnnotations.GetPixel(x, y))
          {
            diff = System.Drawing.Color.Transparent;
          }
          dbmp.SetPixel(x, y, diff);
        }
      }
      return dbmp;
    }

    /// <summary>
    /// Renders the view with annotations (false) and then hiding them (true). The tuple order is:
    /// with-annotations bitmap, hidden-annotations bitmap, then their model-to-bitmap transforms in
    /// the same order.
    /// </summary>
    internal static Tuple<DirectBitmap, DirectBitmap, Transform, Transform> GenerateBitmapDataForView(View view)
    {
      if (view == null)
      {
        throw new InvalidOperationException("There is no active view.");
      }

      var dataWithAnnotations = Autodesk.Revit.DB.AnnotationCleanup.GenerateBitmapForView(view, false);
      var dataHideAnnotations = Autodesk.Revit.DB.AnnotationCleanup.GenerateBitmapForView(view, true);

      var dbmpWithAnnotations = DirectBitmap.FromBase64Encoded(dataWithAnnotations.Base64Encoded);
      var dbmpHideAnnotations = DirectBitmap.FromBase64Encoded(dataHideAnnotations.Base64Encoded);

      return new Tuple<DirectBitmap, DirectBitmap, Transform, Transform>(dbmpWithAnnotations, dbmpHideAnnotations, dataWithAnnotations.GetModelToBitmapTrf(), dataHideAnnotations.GetModelToBitmapTrf());
    }
    
    /// <summary>
    /// An empty outPath falls back to basedirPath, and a null viewToUse falls back to the active
    /// view. Three files are written per view: the annotated bitmap, the resized annotation-free
    /// bitmap, and a JSON file holding the annotated render's transform.
    /// </summary>
    internal static void GenerateBitmapsForView(UIDocument uiDoc, string outPath = "", View viewToUse = null)
    {
      View view = viewToUse ?? uiDoc.ActiveGraphicalView;
      if (view == null)
      {
        throw new InvalidOperationException("There is no active view.");
      }

      if (outPath == "")
      {
        outPath = GetAndCreateBaseOutputDir(false);
      }

      var (dbmpWithAnnotations, dbmpHideAnnotations, trfWithAnnotations, trfHideAnnotations) = GenerateBitmapDataForView(view);

      dbmpWithAnnotations.SaveBitmap(Path.Combine(outPath, $"view_{view.Id}.bmp"));

      var dbmpNoAnnotations = CreateResizedBitmap(dbmpHideAnnotations, dbmpWithAnnotations, trfWithAnnotations, trfHideAnnotations, uiDoc.Application.Application.BackgroundColor);
      dbmpNoAnnotations.SaveBitmap(Path.Combine(outPath, $"view_{view.Id}_no_annotations.bmp"));

      using (StreamWriter sw = File.CreateText(Path.Combine(outPath, $"view_{view.Id}_transform.json")))
      {
        var viewImageData = new ViewImageData(view, trfWithAnnotations);
        sw.WriteLine(JsonConvert.SerializeObject(viewImageData, Formatting.Indented));
        sw.Close();
      }
    }

    /// <summary>
    /// Saves the difference bitmap for the active view, then crops one image per wall, window or
    /// door tag from it using the tag's outline without leaders.
    /// </summary>
    internal static void GenerateBitmapsForTagsInView(UIDocument uiDoc)
    {
      View view = uiDoc.ActiveGraphicalView;
      if (view == null)
      {
        throw new InvalidOperationException("There is no active view.");
      }

      var basedirPath = GetAndCreateBaseOutputDir(false);

      // The annotationsTrf allows to transform any model point (x, y) into the corresponding pixel (x, y) in the returned transform bitmap.
      // The difference bitmap contains the bitmap of the view with all the annotations, overlaid on the same bitmap without the annotations, which allows to visualize the location of the annotations.
      var (dbmpWithAnnotations, dbmpHideAnnotations, modelToBmpTrf, trfHideAnnotations) = GenerateBitmapDataForView(view);

      // Hide_annotations bitmap may be smaller
      var dbmpResizedHideAnnotations = CreateResizedBitmap(dbmpHideAnnotations, dbmpWithAnnotations, modelToBmpTrf, trfHideAnnotations, uiDoc.Application.Application.BackgroundColor);

      var dbmpDifference = GenerateDifferenceBitmap(dbmpWithAnnotations, dbmpResizedHideAnnotations);
      dbmpDifference.SaveBitmap(Path.Combine(basedirPath, $"view_{view.Id}_difference.bmp"));

      // filter to the union of all tag types, in order to get general bounding coordinates

      var collector = new FilteredElementCollector(view.Document, view.Id).WherePasses(new ElementMulticategoryFilter(new List<BuiltInCategory>
      {
        BuiltInCategory.OST_WallTags,
        BuiltInCategory.OST_WindowTags,
        BuiltInCategory.OST_DoorTags,
      }));
      var tags = collector.ToElements();
      // The OfPoint projection is deferred by Select. It therefore runs inside the parallel loop,
      // once for each Min and Max query below.
      var dataTags = tags.ToDictionary(tag => tag.Id, tag =>
                     AnnotationMultipleAlignmentUtils.GetAnnotationOutlineWithoutLeaders(tag).Select(point => modelToBmpTrf.OfPoint(point)));

      Parallel.ForEach(dataTags, (pair) => {
        var (id, outline) = pair;
        // Convert.ToInt32 rounds to the nearest integer. For example, X values from 10.4 to 42.6
        // give minX 10, maxX 43 and a crop width of 33.
        var minX = Convert.ToInt32(outline.Select(p => p.X).Min());
        var minY = Convert.ToInt32(outline.Select(p => p.Y).Min());
        var maxX = Convert.ToInt32(outline.Select(p => p.X).Max());
        var maxY = Convert.ToInt32(outline.Select(p => p.Y).Max());

        // Each iteration creates and saves only its own bitmap and file. The shared difference
        // bitmap is only read.
        var dbmpTag = new DirectBitmap(maxX - minX, maxY - minY);
        for (int x = 0; x < dbmpTag.Width; x++)
        {
          for (int y = 0; y < dbmpTag.Height; y++)
          {
            dbmpTag.SetPixel(x, y, dbmpDifference.GetPixel(x + minX, y + minY));
          }
        }

        dbmpTag.SaveBitmap(Path.Combine(basedirPath, $"tag_{id}.bmp"));

      });
    }

    /// <summary>
    /// Crops a rectangle around the bounding-box center of each wall, window and door in the active
    /// view. Each crop is taken from both the annotated bitmap and the hidden-annotation bitmap.
    /// </summary>
    internal static void GenerateBitmapsForHostsInView(UIDocument uiDoc)
    {
      View view = uiDoc.ActiveGraphicalView;
      if (view == null)
      {
        throw new InvalidOperationException("There is no active view.");
      }

      var basedirPath = GetAndCreateBaseOutputDir(false);
      var (dbmpWithAnnotations, dbmpHideAnnotations, modelToBmpTrf, _) = GenerateBitmapDataForView(view);

      // filter to the union of host types used for tagging

      var collector = new FilteredElementCollector(view.Document, view.Id).WherePasses(new ElementMulticategoryFilter(new List<BuiltInCategory>
      {
        BuiltInCategory.OST_Walls,
        BuiltInCategory.OST_Windows,
        BuiltInCategory.OST_Doors
      }));
      var hosts = collector.ToElements();
      // Each host's bounding-box center is mapped into pixel space of the annotated render.
      var dataTags = hosts.ToDictionary(host => host.Id, host => modelToBmpTrf.OfPoint(TagAsReference.GetHostBoundingBoxCenter(view, host.Id)));

      Parallel.ForEach(dataTags, (pair) =>
      {
        var (id, center) = pair;
        var centerX = Convert.ToInt32(center.X);
        var centerY = Convert.ToInt32(center.Y);

        // The rectangle is computed against the annotated bitmap's dimensions. The same rectangle
        // is then read from the unresized hidden-annotation bitmap.
        var rect = TagAsReference.GetCroppedRectangleForHost(centerX, centerY, dbmpWithAnnotations);

        var dbmpHost = new DirectBitmap(rect.Width, rect.Height);
        var dbmpHideAnnotationsHost = new DirectBitmap(rect.Width, rect.Height);

        for (int x = 0; x < rect.Width; x++)
        {
          for (int y = 0; y < rect.Height; y++)
          {
            dbmpHost.SetPixel(x, y, dbmpWithAnnotations.GetPixel(x + rect.X, y + rect.Y));
            dbmpHideAnnotationsHost.SetPixel(x, y, dbmpHideAnnotations.GetPixel(x + rect.X, y + rect.Y));
          }
        }
        dbmpHost.SaveBitmap(Path.Combine(basedirPath, $"host_{id}.bmp"));
        dbmpHideAnnotationsHost.SaveBitmap(Path.Combine(basedirPath, $"host_hide_annotations_{id}.bmp"));
      });
    }

    /// <summary>
    /// Batch export over every non-template, non-assembly floor, ceiling, area and engineering plan
    /// in the document. Output goes to a subfolder named after the document file. The active-view
    /// check only gates entry; the views processed come from the collector.
    /// </summary>
    internal static void ExtractDataFromTaggedViews(UIDocument uiDoc)
    {
      if (uiDoc.ActiveGraphicalView == null)
      {
        throw new InvalidOperationException("There is no active view.");
      }

      var doc = uiDoc.Document;

      var views = new FilteredElementCollector(doc).OfClass(typeof(View))
                  .Cast<View>()
                  .Where(v => v.ViewType == ViewType.FloorPlan || v.ViewType == ViewType.CeilingPlan || v.ViewType == ViewType.AreaPlan || v.ViewType == ViewType.EngineeringPlan)
                  .Where(v => !v.IsTemplate && !v.IsAssemblyView)
                  .ToList();

      var outDir = GetAndCreateBaseOutputDir(false);
      // The subfolder name is the document file name without its extension, so views from
      // different models are kept apart under basedirPath.
      var outDocDir = Path.Combine(outDir, Path.GetFileNameWithoutExtension(doc.PathName));
      if (!Directory.Exists(outDocDir))
      {
        Directory.CreateDirectory(outDocDir);
      }

      foreach (var view in views)
      {
        var tags = new FilteredElementCollector(doc, view.Id).OfClass(typeof(IndependentTag));
        var tagCount = tags.ToElements().Count();
        // Views with no IndependentTag are skipped before any extraction or rendering work.
        if (tagCount == 0)
        {
          continue;
        }
        try
        {
          // Bitmaps are generated only when the extractor reports success. Passing outDocDir and
          // the view explicitly keeps GenerateBitmapsForView off basedirPath and off the active
          // view.
          if (AnnotationsExtractorUtils.Extractor.ExtractAnnotationsFromView(uiDoc.Document, view, outDocDir))
          {
            GenerateBitmapsForView(uiDoc, outDocDir, view);
          }
        }
        catch(InvalidOperationException e)
        {
          // The alias makes this Revit's InvalidOperationException, so one failing view is
          // reported and the batch continues. Other exception types end the loop.
          TaskDialog.Show("Error", $"Error extracting view '{view.Name}': {e.Message}");
          continue;
        }
      }
    }
    #endregion
  }
}
