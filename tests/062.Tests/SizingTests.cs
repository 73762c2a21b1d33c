/*
 * Sizes a duct and a pipe from one model file. Wrap turns an element into an ISizableElement,
 * which supplies profile, flow, fluid properties and preferred sizes. Calculator builds a
 * SizingCalculatorWrapper from that element's own density, viscosity and roughness, then computes
 * velocity and friction or searches for a size. Each size is written back with ApplyProfile inside
 * a transaction. The last test follows a flow change from an AggregatedValue through
 * OverridableValue's change notification.
 */
using System;
using System.Linq;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Xunit;

public class SizingTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test opens its own copy of the
    /// document.
    /// </summary>
    private readonly Document m_doc = new Application().OpenDocumentFile("mep.json");

    private ISizableElement Wrap(long id) =>
        ISizableElement.TryWrap(new RevitDocumentContext(m_doc), new Reference(m_doc.GetElement(new ElementId(id))));

    /// <summary>
    /// The options take the fluid values from the element itself, so each element is sized with its
    /// own fluid.
    /// </summary>
    private static SizingCalculatorWrapper Calculator(Document doc, ISizableElement e) =>
        new SizingCalculatorWrapper(doc, new SizingOptions { Density = e.Density.Value, Viscosity = e.Viscosity.Value, Roughness = e.Roughness.Value });

    [Fact]
    public void DuctIsSizedFromTheModelAndTheNewSizeApplied()
    {
        var duct = Wrap(70);
        Assert.False(duct.IsPipe);
        Assert.Equal(new RectangularProfile(1.0001, 0.6667), duct.Profile);
        Assert.Equal((16.6667, 0.0342, 0.0003), (duct.Flow.Value, duct.Density.Value, duct.Roughness.Value));
        // five duct sizes are used in sizing: every width with every height
        Assert.Equal(25, duct.PreferredSizes.Count);
        Assert.All(duct.PreferredSizes, p => Assert.IsType<RectangularProfile>(p.profile));

        var calc = Calculator(m_doc, duct);
        // Velocity is flow over area: 16.6667 / (1.0001 × 0.6667) ≈ 25.0.
        Assert.Equal(16.6667 / (1.0001 * 0.6667), calc.Velocity(duct.Flow.Value, duct.Profile), 6);
        double friction = calc.Friction(duct.Flow.Value, duct.Profile);
        // The current friction becomes the reference for the friction-based search below.
        Assert.True(friction > 0);
        // 10 ft/s at the duct's height needs a width of flow / (v h)
        var sized = calc.CalculateSizeByVelocity(duct.Flow.Value, 10);
        // The height is held at 0.6667, so the width becomes 16.6667 / 10 / 0.6667 ≈ 2.5.
        Assert.Equal(16.6667 / 10 / 0.6667, sized.Width, 4);
        Assert.Equal(0.6667, sized.Height, 6);
        // a larger section for a quarter of the pressure drop
        var byFriction = calc.CalculateSizeByFriction(duct.Flow.Value, friction / 4);
        Assert.True(byFriction.Width > 1.0001);
        // The size found reproduces the requested friction to six places.
        Assert.Equal(friction / 4, calc.Friction(duct.Flow.Value, byFriction), 6);

        using (var t = new Transaction(m_doc, "Apply size"))
        {
            t.Start();
            // The new profile is written to the element's width and height parameters, which the
            // next lines read back.
            duct.ApplyProfile(m_doc, new RectangularProfile(1.3333, 0.8333));
            t.Commit();
        }
        var element = m_doc.GetElement(new ElementId(70));
        Assert.Equal(1.3333, element.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble());
        Assert.Equal(0.8333, element.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble());
    }

    [Fact]
    public void PipeTakesItsSystemsFluidAndSegmentSizes()
    {
        var pipe = Wrap(90);
        Assert.True(pipe.IsPipe);
        Assert.Equal(new CircularProfile(0.1723), pipe.Profile);
        // the piping system's water at the table temperature nearest 288.7
        Assert.Equal((28.31, 3.97e-4), (pipe.Density.Value, pipe.Viscosity.Value));
        // Preferred sizes are inner diameters, and the current 0.1723 is one of them.
        Assert.Equal(new[] { 0.0874, 0.1342, 0.1723, 0.2557 }, pipe.PreferredSizes.Select(p => p.profile.Width));
        // Each inner diameter maps to a nominal size, here 0.2557 to 0.25.
        Assert.Equal(new CircularProfile(0.25), pipe.NominalSizes[new CircularProfile(0.2557)]);

        var calc = Calculator(m_doc, pipe);
        double v = calc.Velocity(pipe.Flow.Value, pipe.Profile);
        // Circular area is π d² / 4, so 0.1114 / (π × 0.1723² / 4) ≈ 4.78.
        Assert.Equal(0.1114 / (Math.PI * 0.1723 * 0.1723 / 4), v, 6);
        var sized = calc.CalculateSizeByVelocity(pipe.Flow.Value, v);
        // Sizing by the current velocity returns the current diameter.
        Assert.Equal(0.1723, sized.Width, 4);

        // an inner diameter is applied as the segment's nominal size
        using (var t = new Transaction(m_doc, "Apply size"))
        {
            t.Start();
            pipe.ApplyProfile(m_doc, new CircularProfile(0.2557));
            t.Commit();
        }
        Assert.Equal(0.25, m_doc.GetElement(new ElementId(90)).get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
    }

    [Fact]
    public void AnUnderlyingFlowChangeOutsideOverrideRaisesValue()
    {
        // A new selection's flow reaches the panel through the Value notification, which triggers
        // the table's recalculation.
        var carrier = new AggregatedValue();
        // The value starts at 1.0 as an override. Clearing IsOverride hands it to the carrier, so
        // later carrier updates show through.
        var flow = new OverridableValue<double, AggregatedValue>(carrier, 1.0);
        carrier.Update(new double?[] { 10.0 });
        flow.IsOverride = false;
        var raised = new System.Collections.Generic.List<string>();
        flow.PropertyChanged += (_, e) => raised.Add(e.PropertyName);

        carrier.Update(new double?[] { 20.0 });

        Assert.Equal(20.0, flow.Value);
        Assert.Contains(nameof(flow.Value), raised);
    }
}
