/*
 * Registers add-in handlers for eight built-in text-note command ids, so that running them aligns
 * or spreads the selected annotations in the active view. OnStartup pairs each command id with an
 * enable check and an action, and binds both to the command. Align and Distribute share one
 * pipeline: read each element's outline without leaders, project it onto view X or Y, compute
 * per-element offsets, then move every element inside one transaction. That transaction is rolled
 * back as a whole on the first failed move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using AlignMultipleAnnotations.Properties;

using ApplicationException = Autodesk.Revit.Exceptions.ApplicationException;
using ArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace AlignMultipleAnnotations
{
  public class AlignMultipleText : IExternalApplication
  {
    public Result OnStartup(UIControlledApplication uiApp)
    {
      // Each entry pairs a command id with the delegate that decides whether it is enabled and the
      // delegate that performs it; the six align commands share one check and the two distribute
      // commands share another.
      List<CommandData> cmdDataList = new List<CommandData>()
      {
        new CommandData
        {
          CommandId = "ID_TEXTNOTE_LEFT_ALIGN",
          CanExecuteFunc = (UIDocument uiDoc, CanExecuteEventArgs ceea) => MultiAlignCanExecute(uiDoc, ceea),
          ExecuteFunc = (UIDocument uiDoc) => LeftAlignExecuted(uiDoc)
        },
        new CommandData
        {
          CommandId = "ID_TEXTNOTE_CENTER_HOR_ALIGN",
          CanExecuteFunc = (UIDocument uiDoc, CanExecuteEventArgs ceea) => MultiAlignCanExecute(uiDoc, ceea),
          ExecuteFunc = (UIDocument uiDoc) => CenterHorAlignExecuted(uiDoc)
        },
        new CommandData
        {
          CommandId = "ID_TEXTNOTE_RIGHT_ALIGN",
          CanExecuteFunc = (UIDocument uiDoc, CanExecuteEventArgs ceea) => MultiAlignCanExecute(uiDoc, ceea),
          ExecuteFunc = (UIDocument uiDoc) => RightAlignExecuted(uiDoc)
        },
        new CommandData
        {
          CommandId = "ID_TEXTNOTE_TOP_ALIGN",
          CanExecuteFunc = (UIDocument uiDoc, CanExecuteEventArgs ceea) => MultiAlignCanExecute(uiDoc, ceea),
          ExecuteFunc = (UIDocument uiDoc) => TopAlignExecuted(uiDoc)
        },
        new CommandData
        {
          CommandId = "ID_TEXTNOTE_CENTER_VERT_ALIGN",
          CanExecuteFunc = (UIDocument uiDoc, CanExecuteEventArgs ceea) => MultiAlignCanExecute(uiDoc, ceea),
          ExecuteFunc = (UIDocument uiDoc) => CenterVertAlignExecuted(uiDoc)
        },
        new CommandData
        {
          CommandId = "ID_TEXTNOTE_BOTTOM_ALIGN",
          CanExecuteFunc = (UIDocument uiDoc, CanExecuteEventArgs ceea) => MultiAlignCanExecute(uiDoc, ceea),
          ExecuteFunc = (UIDocument uiDoc) => BottomAlignExecuted(uiDoc)
        },
        new CommandData
        {
          CommandId = "ID_TEXTNOTE_VERT_DISTRIBUTE",
          CanExecuteFunc = (UIDocument uiDoc, CanExecuteEventArgs ceea) => DistributeCanExecute(uiDoc, ceea),
          ExecuteFunc = (UIDocument uiDoc) => VerticalDistributeExecuted(uiDoc)
        },
        new CommandData
        {
          CommandId = "ID_TEXTNOTE_HOR_DISTRIBUTE",
          CanExecuteFunc = (UIDocument uiDoc, CanExecuteEventArgs ceea) => DistributeCanExecute(uiDoc, ceea),
          ExecuteFunc = (UIDocument uiDoc) => HorizontalDistributeExecuted(uiDoc)
        }
      };

      foreach (var cmdData in cmdDataList)
      {
        // Ids the running Revit does not know, or cannot bind, are skipped silently, so the loop
        // keeps registering the remaining commands.
        RevitCommandId cmdId = RevitCommandId.LookupCommandId(cmdData.CommandId);
        if (cmdId == null) continue;

        AddInCommandBinding cmdBinding = uiApp.CreateAddInCommandBinding(cmdId);
        if (cmdBinding == null) continue;

        cmdBinding.CanExecute += (sender, ceea) =>
        {
          // The command starts disabled, so it stays off whenever no active document can be
          // resolved from the sender.
          ceea.CanExecute = false;
          ceea.IsAllowedInEditMode = false;

          if (!(sender is UIApplication uiApplication) ||
              uiApplication.ActiveUIDocument is not { } uiDoc) return;

          // The delegate may turn CanExecute back on; it reads the selection of the active
          // document.
          cmdData.CanExecuteFunc(uiDoc, ceea);
        };

        cmdBinding.Executed += (sender, eea) =>
        {
          // The same sender check as in CanExecute guards the action, so a call without an active
          // document does nothing.
          if (!(sender is UIApplication uiApplication) ||
              uiApplication.ActiveUIDocument is not { } uiDoc) return;

          cmdData.ExecuteFunc(uiApplication.ActiveUIDocument);
        };
      }

      return Result.Succeeded;
    }
    /// <summary>
    /// Enables the command whatever the selection is, including when nothing is selected; Align
    /// itself returns when the selection is empty.
    /// </summary>
    private void MultiAlignCanExecute(UIDocument uiDoc, CanExecuteEventArgs e)
    {
      e.CanExecute = true;
      e.IsAllowedInEditMode = true;
    }

    private void DistributeCanExecute(UIDocument uiDoc, CanExecuteEventArgs e)
    {
      ICollection<ElementId> selectedElementIds = uiDoc.Selection?.GetElementIds();
      // Two or fewer selected elements leave the command disabled, because distributing needs a
      // first and a last element that stay fixed plus at least one between them. A null selection
      // falls through and enables it.
      if (selectedElementIds != null && selectedElementIds.Count <= 2) return;

      e.CanExecute = true;
      e.IsAllowedInEditMode = true;
    }
    private void LeftAlignExecuted(UIDocument uiDoc) => Align(uiDoc, AlignType.Left);
    private void CenterHorAlignExecuted(UIDocument uiDoc) => Align(uiDoc, AlignType.CenterHor);
    private void RightAlignExecuted(UIDocument uiDoc) => Align(uiDoc, AlignType.Right);
    private void TopAlignExecuted(UIDocument uiDoc) => Align(uiDoc, AlignType.Top);
    private void CenterVertAlignExecuted(UIDocument uiDoc) => Align(uiDoc, AlignType.CenterVert);
    private void BottomAlignExecuted(UIDocument uiDoc) => Align(uiDoc, AlignType.Bottom);
    private void VerticalDistributeExecuted(UIDocument uiDoc) => Distribute(uiDoc, DistributeDirection.Vertical);
    private void HorizontalDistributeExecuted(UIDocument uiDoc) => Distribute(uiDoc, DistributeDirection.Horizontal);

    public Result OnShutdown(UIControlledApplication uiApp)
    {
      return Result.Succeeded;
    }

    /// <summary>
    /// Left, CenterHor and Right compare X coordinates; Top, CenterVert and Bottom compare Y. An
    /// unmatched value only posts a warning and falls back to Horizontal.
    /// </summary>
    public AlignDirection GetAlignDirectionFromType(AlignType alignType)
    {
      switch (alignType)
      {
        case AlignType.Left:
        case AlignType.CenterHor:
        case AlignType.Right:
          return AlignDirection.Horizontal;
        case AlignType.Top:
        case AlignType.CenterVert:
        case AlignType.Bottom:
          return AlignDirection.Vertical;
      }

      Application.PostInHouseDbgWarn("Unknown alignType", "Alex Morgan", "2023/05/23");
      return AlignDirection.Horizontal;
    }
    
    public void Align(UIDocument uiDoc, AlignType alignType)
    {
      AlignDirection alignDirection = GetAlignDirectionFromType(alignType);

      ICollection<ElementId> selectedElementIds = uiDoc.Selection.GetElementIds();
      // An empty selection returns before the active view is checked, so no exception is raised in
      // that case.
      if (selectedElementIds.Count == 0) return;
      Document doc = uiDoc.Document;

      if (uiDoc.ActiveView == null)
        throw new InvalidOperationException("There is no active view.");
      
      // The crop box transform maps view coordinates to model coordinates; its inverse is used
      // below so that "left" and "top" refer to the view's own axes.
      Transform transform = uiDoc.ActiveView.CropBox.Transform;

      List<Element> selectedElements = selectedElementIds.Select((ElementId id) => doc.GetElement(id)).ToList();
      IList<IList<XYZ>> boundingBoxesOutsideRoot = new List<IList<XYZ>>();

      foreach (Element element in selectedElements)
      {
        // One unsupported element aborts the whole command before anything is moved.
        if (!AnnotationMultipleAlignmentUtils.ElementSupportsMultiAlign(element))
        {
          Application.PostInHouseDbgWarn("Not all elements selected are alignable", "Jamie Lee", "2023/10/03");
          return;
        }

        try
        {
          IList<XYZ> bboxCorners = AnnotationMultipleAlignmentUtils.GetAnnotationOutlineWithoutLeaders(element);

          //3. Translate the corners to be outside of the existing root transforms.
          IList<XYZ> bboxOutsideRoot =
            bboxCorners.Select((corner) => transform.Inverse.OfPoint(corner)).ToList();
          boundingBoxesOutsideRoot.Add(bboxOutsideRoot);
        }
        catch (ArgumentException)
        {
          Application.PostInHouseDbgWarn("Failed to retreive BBox corners for element", "Jamie Lee", "2023/10/04");
          return;
        }
      }

      IEnumerable<IEnumerable<double>> cornersToAlign;
      if (alignDirection == AlignDirection.Horizontal)
      {
        // The projection is lazy and is enumerated twice below; each element keeps its own list of
        // corner coordinates, in selection order.
        cornersToAlign = boundingBoxesOutsideRoot.Select((note) => note.Select((corner) => corner.X));
      }
      else if (alignDirection == AlignDirection.Vertical)
      {
        cornersToAlign = boundingBoxesOutsideRoot.Select((note) => note.Select((corner) => corner.Y));
      }
      else
      {
        Application.PostInHouseDbgWarn("Unknown alignDirection", "Alex Morgan", "2023/05/23");
        return;
      }

      // Left, CenterHor, Right, Top, CenterVert, Bottom
      Func<IEnumerable<double>, double> funcToApply;
      // Bottom pairs with Min and Top with Max because view Y grows upward.
      switch (alignType)
      {
        case AlignType.Left:
        case AlignType.Bottom:
          funcToApply = (list) => list.Min();
          break;
        case AlignType.CenterHor:
        case AlignType.CenterVert:
          funcToApply = (list) => (list.Max() + list.Min()) / 2;
          break;
        case AlignType.Right:
        case AlignType.Top:
          funcToApply = (list) => list.Max();
          break;
        default:
          Application.PostInHouseDbgWarn("Unknown alignType", "Alex Morgan", "2023/05/23");
          return;
      }

      // funcToApply first reduces each element to one value, then reduces those values to the
      // target line. Example for CenterHor with X extents [2,5] and [4,8]: the centers are 3.5 and
      // 6, so the line is 4.75.
      double numDefininglineToAlignTo =
        funcToApply(cornersToAlign.Select((corners) => funcToApply(corners)));

      // Continuing the example: the distances are -1.25 and 1.25. The list keeps selection order,
      // so index i matches selectedElements[i].
      List<double> distancesToMove =
        cornersToAlign.Select((corners) => funcToApply(corners) - numDefininglineToAlignTo).ToList();

      List<XYZ> directions;
      if (alignDirection == AlignDirection.Horizontal)
      {
        // Negating the distance turns it into a move toward the line: +1.25 and -1.25 in the
        // example, so both centers end on 4.75.
        directions = distancesToMove.Select((dist) => new XYZ(-1 * dist, 0, 0)).ToList();
      }
      else if (alignDirection == AlignDirection.Vertical)
      {
        directions = distancesToMove.Select((dist) => new XYZ(0, -1 * dist, 0)).ToList();
      }
      else
      {
        Application.PostInHouseDbgWarn("Unknown alignDirection", "Alex Morgan", "2023/05/23");
        return;
      }
      
      using (Transaction trans = new Transaction(doc))
      {
        trans.Start(Resources.String_AlignMultipleAnnotations);
        
        // Each view-space offset is mapped back to a model vector before the element is moved.
        for (int i = 0; i < selectedElements.Count(); i++)
        {
          try
          {
            AnnotationMultipleAlignmentUtils.MoveWithAnchoredLeaders(selectedElements[i], transform.OfVector(directions[i]));
          }
          catch (ApplicationException e)
          {
            // Only failures that are not InvalidOperationException and that carry a message are
            // reported.
            if (e is InvalidOperationException == false && e.Message != null)
            {
              Application.PostInHouseDbgWarn(e.Message, "Jamie Lee", "2023/10/04");
            }

            // Rolling back undoes the moves already made in this run, so the selection is never
            // left partly aligned.
            trans.RollBack();
            return;
          }
        }

        trans.Commit();
      }
    }

    /// <summary>
    /// Keeps the first and last element, ordered by their lower edge, where they are, and moves the
    /// others so that the empty spaces between neighbours are equal.
    /// </summary>
    public void Distribute(UIDocument uiDoc, DistributeDirection distributeDirection)
    {
      if (uiDoc == null) return;
      Document doc = uiDoc.Document;
      if (doc == null) return;

      ICollection<ElementId> selectedElementIds = uiDoc.Selection.GetElementIds();
      
      if (uiDoc.ActiveView == null)
        throw new InvalidOperationException("There is no active view.");

      Transform viewToModelTransform = uiDoc.ActiveView.CropBox.Transform;
      // Outlines are collected in model space and converted into view space with this inverse; the
      // resulting offsets are converted back with the forward transform.
      Transform modelToViewTransform = viewToModelTransform.Inverse;

      var boundingBoxesInView = new List<IList<XYZ>>();
      foreach (ElementId id in selectedElementIds)
      {
        Element element = doc.GetElement(id);

        if (!AnnotationMultipleAlignmentUtils.ElementSupportsMultiAlign(element))
        {
          Application.PostInHouseDbgWarn("Selected elements can not be distributed", "Chris Taylor","2023/10/29");
          return;
        }

        try
        {
          IList<XYZ> bboxCorners = AnnotationMultipleAlignmentUtils.GetAnnotationOutlineWithoutLeaders(element);
          boundingBoxesInView.Add(bboxCorners);
        }
        catch (ArgumentException)
        {
          Application.PostInHouseDbgWarn("Failed to retreive BBox corners for element", "Jamie Lee","2023/10/04");
          return;
        }
      }
      
      // Each outline is reduced to its min and max along the chosen view axis. It is then zipped
      // with the selected ids, which relies on the ids enumerating in the same order as the loop
      // above, and sorted by min.
      var centersInView = boundingBoxesInView
        .Select((a) => a.ToList().Select((cornerPoint) => modelToViewTransform.OfPoint(cornerPoint)).ToList())
        .Select((a) => a.ToList().Select((cornerPoint) =>
          distributeDirection == DistributeDirection.Vertical ? cornerPoint.Y : cornerPoint.X).ToList())
        .Select((a) => new
        {
          Min = a.Min(),
          Max = a.Max()
        })
        .Zip(selectedElementIds, (a, id) => new
        {
          Min = a.Min,
          Max = a.Max,
          Id = id
        })
        .OrderBy((a) => a.Min)
        .ToList();
      
      // start and end coordinate
      double totalDistance = centersInView.Last().Max - centersInView.First().Min;

      // apply to gap
      var totalGap = centersInView.Sum((a) => a.Max - a.Min);
      
      // too few selected elements, exit
      if(centersInView.Count < 3) return;

      // The span minus the summed element sizes, split over the n-1 spaces. Example with extents
      // [0,2], [3,4] and [8,10]: span 10, sizes 5, so gap = 5/2 = 2.5.
      double gap = (totalDistance - totalGap) / (centersInView.Count - 1);
      // Walks a cursor from the first element's min, stepping by each element's size plus the gap.
      var currentDistance = centersInView.First().Min;

      var dists = new List<(double, ElementId)>();
      foreach (var tx in centersInView)
      {
        // In the example the offsets are 0, 4.5-3 = 1.5 and 8-8 = 0, so only the middle element
        // moves, to [4.5,5.5].
        var dist = currentDistance - tx.Min;
        dists.Add((dist, tx.Id));
        var p = tx.Max - tx.Min;
        currentDistance += p;
        currentDistance += gap;
      }
      
      // The scalar offset is placed on the view axis being distributed and then converted to a
      // model-space vector.
      var deltasInView = dists.Select((tx) =>
        new
        {
          Id = tx.Item2,
          Delta = distributeDirection == DistributeDirection.Vertical
            ? new XYZ(0, tx.Item1, 0)
            : new XYZ(tx.Item1, 0, 0)
        }).Select((tx) =>
        new
        {
          tx.Id,
          Delta = viewToModelTransform.OfVector(tx.Delta)
        }).ToList();

      using (Transaction trans = new Transaction(doc))
      {
        trans.Start(Resources.String_DistributeMultipleAnnotations);
        // The first and last elements are skipped, and so is any element whose offset is zero; a
        // failed move rolls back every move made in this run.
        foreach (var tx in deltasInView.Skip(1).SkipLast(1))
        {
          if(tx.Delta.IsZeroLength()) continue;
          
          Element element = doc.GetElement(tx.Id);
          
          try
          {
            AnnotationMultipleAlignmentUtils.MoveWithAnchoredLeaders(element, tx.Delta);
          }
          catch (ApplicationException e)
          {
            if (e is InvalidOperationException == false && e.Message != null)
            {
              Application.PostInHouseDbgWarn(e.Message, "Jamie Lee", "2023/10/04");
            }

            trans.RollBack();
            return;
          }
        }

        trans.Commit();
      }
    }
  }
}
