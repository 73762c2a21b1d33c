/*
 * Wraps property checks for the test runner. SetUp prepares the Revit document, then Run finds its
 * single EnergyAnalysisDetailModel and passes it to Check. EAMProperty checks only the in-memory
 * model, while GbxmlProperty also exports a gbXML file during setup and hands its path to Check.
 * Run reports nothing unless exactly one model exists, so SetUp must run first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace PropertyTesting
{
  public class EAMProperty : IProperty
  {
    [DisallowNull] public required string Why { get; init; }

    [AllowNull] public string TODO { get; init; }

    [DisallowNull] public required Func<Document, EnergyAnalysisDetailModel, IEnumerable<string>> Check { get; init; }

    /// <summary>
    /// Creating the model changes the document, so it must happen inside a committed transaction.
    /// </summary>
    public void SetUp(Document RevitDoc)
    {
      using (Transaction t = new(RevitDoc, "create EAM"))
      {
        t.Start();
        EnergyAnalysisDetailModel.Create(RevitDoc);
        t.Commit();
      }
    }

    public IEnumerable<string> Run(Document RevitDoc)
    {
      List<Element> details = new FilteredElementCollector(RevitDoc)
        .OfClass(typeof(EnergyAnalysisDetailModel))
        .ToElements()
        .ToList();
      // Zero or several models both fall to the empty result.
      if (details.Count is 1 
        && details.First() is EnergyAnalysisDetailModel energyModel)
      {
        return Check(RevitDoc, energyModel);
      }
      else
      {
        // An empty sequence reads as no violations, so a missing model is not reported as a
        // failure.
        return [];
      }
    }
  }

  public class GbxmlProperty : IProperty
  {
    private static readonly string fileName = "property-generated-gbxml-shrink.xml";
    /// <summary>
    /// The path is fixed from the working directory when the class is first used, while SetUp
    /// exports to the working directory at call time.
    /// </summary>
    public static readonly string gbxmlPath = Path.Combine(Directory.GetCurrentDirectory(), fileName);

    [DisallowNull] public required string Why { get; init; }

    [AllowNull] public string TODO_AIM { get; init; }
    [AllowNull] public string TODO_ATF { get; init; }
    public string TODO => TODO_ATF;

    [DisallowNull] public required Func<Document, EnergyAnalysisDetailModel, string, IEnumerable<string>> Check { get; init; }

    public void SetUp(Document RevitDoc)
    {
      using (Transaction t = new(RevitDoc, "create EAM"))
      {
        t.Start();
        EnergyAnalysisDetailModel.Create(RevitDoc);
        // The export runs after the model is created and before the commit, inside the same
        // transaction.
        RevitDoc.Export(Directory.GetCurrentDirectory(), fileName, new GBXMLExportOptions());
        t.Commit();
      }
    }

    /// <summary>
    /// Same as SetUp but forces the CO2 calculation during export, and writes to the same file
    /// name, replacing any earlier export.
    /// </summary>
    public static void SetUpATF(Document RevitDoc)
    {
      using (Transaction t = new(RevitDoc, "create EAM"))
      {
        t.Start();
        EnergyAnalysisDetailModel.Create(RevitDoc);
        RevitDoc.Export(Directory.GetCurrentDirectory(), fileName, new GBXMLExportOptions
        {
          ForceGbXMLExport = ForceGbxmlExportMode.forceCO2calculation
        });
        t.Commit();
      }
    }

    public IEnumerable<string> Run(Document RevitDoc)
    {
      List<Element> details = new FilteredElementCollector(RevitDoc)
        .OfClass(typeof(EnergyAnalysisDetailModel))
        .ToElements()
        .ToList();
      if (details.Count is 1
        && details.First() is EnergyAnalysisDetailModel energyModel)
      {
        return Check(RevitDoc, energyModel, gbxmlPath);
      }
      else
      {
        return [];
      }
    }
  }
}
