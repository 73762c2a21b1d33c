using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System.IO;
using System.Windows;

#if REVIT2021
using Autodesk.Internal.InfoCenter;
#else
using Autodesk.Revit.ApplicationServices;
#endif
using Element = Autodesk.Revit.DB.Element;
#nullable disable


namespace Autodesk.Revit.Addin.MEPSizingCalculator.alternatives.D.ViewModels;



public class RecalculateTableCells : IExternalEventHandler
{
    public ExternalEvent exEvent;
    public ViewModels.MEPSizingCalculatorViewModel MEPSizingCalculatorViewModel;

    public RecalculateTableCells(ViewModels.MEPSizingCalculatorViewModel mEPSizingCalculatorViewModel)
    {
#pragma warning disable CS8601
        this.MEPSizingCalculatorViewModel = mEPSizingCalculatorViewModel;
#pragma warning restore CS8601
        exEvent = ExternalEvent.Create(this);
    }

    public void Execute(UIApplication app)
    {
        MEPSizingCalculatorViewModel.RecalculateTableCells(app.ActiveUIDocument.Document);
    }

    public string GetName()
    {
        return "RecalculateTableCells";
    }
}

public class ApplySelection : IExternalEventHandler
{
    public ExternalEvent exEvent;
    private ViewModels.MEPSizingCalculatorViewModel MEPSizingCalculatorViewModel;

    public ApplySelection(ViewModels.MEPSizingCalculatorViewModel mEPSizingCalculatorViewModel)
    {
#pragma warning disable CS8601
        this.MEPSizingCalculatorViewModel = mEPSizingCalculatorViewModel;
#pragma warning restore CS8601
        exEvent = ExternalEvent.Create(this);
    }

    public void Execute(UIApplication app)
    {
        var doc = app.ActiveUIDocument.Document;
        using var trans = new Transaction(doc, "Test Update");
        trans.Start();
        foreach (var stable in MEPSizingCalculatorViewModel.ReferenceToSelected)
        {
            var reference = Reference.ParseFromStableRepresentation(doc, stable);

#pragma warning disable CS8073
            if (MEPSizingCalculatorViewModel.SelectedDuctData is { } ductData)
#pragma warning restore CS8073
            {
                var element = doc.GetElement(reference.ElementId);
                if (ViewModels.MEPSizingCalculatorViewModel.CanApply(doc, element))
                {
                    if (element is DB.Mechanical.Duct duct)
                    {
                        duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).Set(ductData.Profile.Width);
                        duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).Set(ductData.Profile.Height);
                    }
                    else if (element is FabricationPart fp)
                    {
                        fp.get_Parameter(BuiltInParameter.FABRICATION_PART_WIDTH).Set(ductData.Profile.Width);
                        fp.get_Parameter(BuiltInParameter.FABRICATION_PART_HEIGHT).Set(ductData.Profile.Height);
                    }
                }
            }
        }
        trans.Commit();
    }
    public string GetName()
    {
        return "ApplySelection";
    }
}
