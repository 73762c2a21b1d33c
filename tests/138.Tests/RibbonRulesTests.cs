/*
 * Tests of the ribbon-building rules, checked through both the add-in objects and the
 * ComponentManager ribbon they fill. Each test gets a fresh UIControlledApplication and a uniquely
 * named tab from NewApplication. It then adds panels and items and compares what the API returned
 * with the items found on the ribbon by tab and panel title. Refusals are captured with
 * Record.Exception, so later asserts can confirm that nothing was partly added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.Windows;
using Xunit;
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using RevitArgumentNullException = Autodesk.Revit.Exceptions.ArgumentNullException;
using RevitInvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;
using RibbonPanel = Autodesk.Revit.UI.RibbonPanel;

// Ribbon rules as an add-in meets them in OnStartup: tabs and panels through UIControlledApplication, items
// through RibbonPanel. The ribbon is process-wide, so each test works on a tab of its own.
public class RibbonRulesTests
{
    /// <summary>
    /// The tab name carries a fresh GUID in the 32-digit N format, so each run gets its own tab on
    /// the shared ribbon instead of meeting an earlier one.
    /// </summary>
    private static UIControlledApplication NewApplication(out string tabName)
    {
        var application = new UIControlledApplication(new Application());
        tabName = "Rules " + Guid.NewGuid().ToString("N");
        application.CreateRibbonTab(tabName);
        return application;
    }

    /// <summary>
    /// Text, assembly and class all come from the name: Button("Run") gives "Run text", a.dll and
    /// A.Run.
    /// </summary>
    private static PushButtonData Button(string name) => new PushButtonData(name, name + " text", "a.dll", "A." + name);

    /// <summary>
    /// Looks the panel up by title on the ribbon itself, so asserts see what was really placed
    /// there. Single throws if the title occurs twice on the tab.
    /// </summary>
    private static RibbonItemCollection ItemsOnRibbon(string tabName, string panelName) =>
        ComponentManager.Ribbon.FindTab(tabName).Panels.Single(panel => panel.Source.Title == panelName).Source.Items;

    /// <summary>
    /// Each row adds a second panel after Tools exists. A repeated or blank name on the same tab is
    /// an argument error and null is an argument-null error, while the same name on another tab
    /// succeeds.
    /// </summary>
    [Theory]
    [InlineData("Tools", false, typeof(RevitArgumentException))]
    [InlineData(" ", false, typeof(RevitArgumentException))]
    [InlineData(null, false, typeof(RevitArgumentNullException))]
    [InlineData("Tools", true, null)]
    public void PanelNamesAreUniqueAndNotEmptyWithinATab(string panelName, bool onAnotherTab, Type expected)
    {
        UIControlledApplication application = NewApplication(out string tabName);
        application.CreateRibbonPanel(tabName, "Tools");
        string otherTab = tabName + " other";
        application.CreateRibbonTab(otherTab);
        string targetTab = onAnotherTab ? otherTab : tabName;

        Exception refused = Record.Exception(() => application.CreateRibbonPanel(targetTab, panelName));

        Assert.Equal(expected, refused?.GetType());
        Assert.Equal(new[] { "Tools" }, application.GetRibbonPanels(tabName).Select(panel => panel.Name));
        Assert.Equal(onAnotherTab ? 1 : 0, application.GetRibbonPanels(otherTab).Count);
        // The ribbon is checked as well as the API, so a refused panel must not have reached the
        // visible tab either.
        Assert.Equal(onAnotherTab ? 1 : 0, ComponentManager.Ribbon.FindTab(otherTab).Panels.Count);
    }

    [Fact]
    public void TheHostsAddInsTabWithoutAddInPanelsListsNone()
    {
        // Creates the Add-Ins tab only if the shared ribbon lacks it, so
        // GetRibbonPanels(Tab.AddIns) reads a real tab and can answer with an empty list.
        if (ComponentManager.Ribbon.FindTab("Add-Ins") == null)
            ComponentManager.Ribbon.Tabs.Add(new RibbonTab { Id = "Add-Ins", Name = "Add-Ins", Title = "Add-Ins" });

        Assert.Empty(NewApplication(out _).GetRibbonPanels(Tab.AddIns));
    }

    [Fact]
    public void PushButtonNamesAreUniqueWithinAPanel()
    {
        UIControlledApplication application = NewApplication(out string tabName);
        RibbonPanel tools = application.CreateRibbonPanel(tabName, "Tools");
        RibbonPanel more = application.CreateRibbonPanel(tabName, "More");

        var run = (PushButton)tools.AddItem(Button("Run"));

        Assert.Equal(("Run", "Run text", "a.dll", "A.Run"), (run.Name, run.ItemText, run.AssemblyName, run.ClassName));
        // The id joins tab, panel and button name with %, and a name containing % is refused
        // below.
        Assert.Equal("CustomCtrl_%CustomCtrl_%" + tabName + "%Tools%Run", ItemsOnRibbon(tabName, "Tools").Single().Id);
        Assert.Equal(RibbonItemSize.Large, ItemsOnRibbon(tabName, "Tools").Single().Size);
        Assert.IsType<RevitArgumentException>(Record.Exception(() => tools.AddItem(Button("Run"))));
        Assert.IsType<RevitArgumentException>(Record.Exception(() => tools.AddItem(new PushButtonData("Bad%name", "Bad", "a.dll", "A.Bad"))));
        Assert.IsType<RevitArgumentException>(Record.Exception(() => tools.AddItem(new ToggleButtonData("Toggle", "Toggle", "a.dll", "A.Toggle"))));
        Assert.Same(run, tools.GetItems().Single());
        Assert.Single(ItemsOnRibbon(tabName, "Tools"));
        // Uniqueness is per panel, so the same name is accepted on More.
        Assert.NotNull(more.AddItem(Button("Run")));
    }

    /// <summary>
    /// PushButtonData validates when it is built. The rows cover empty text, text with %, null
    /// text, a blank assembly and a null class name.
    /// </summary>
    [Theory]
    [InlineData("", "a.dll", "A.Run", typeof(RevitArgumentException))]
    [InlineData("50%", "a.dll", "A.Run", typeof(RevitArgumentException))]
    [InlineData(null, "a.dll", "A.Run", typeof(RevitArgumentNullException))]
    [InlineData("Run", " ", "A.Run", typeof(RevitArgumentException))]
    [InlineData("Run", "a.dll", null, typeof(RevitArgumentNullException))]
    public void PushButtonDataRefusesMissingTextOrCommand(string text, string assemblyName, string className, Type expected)
    {
        Assert.IsType(expected, Record.Exception(() => new PushButtonData("Run", text, assemblyName, className)));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void StackedItemsShareOneRowPanelAtSmallSize(int count)
    {
        UIControlledApplication application = NewApplication(out string tabName);
        RibbonPanel panel = application.CreateRibbonPanel(tabName, "Stack");
        var data = new List<RibbonItemData> { Button("One"), new PulldownButtonData("Two", "Two"), Button("Three") };

        // The count picks between the two-item and three-item overloads; the pulldown in second
        // place shows that stacking accepts one.
        IList<Autodesk.Revit.UI.RibbonItem> stacked = count == 2 ? panel.AddStackedItems(data[0], data[1]) : panel.AddStackedItems(data[0], data[1], data[2]);

        Assert.Equal(data.Take(count).Select(item => item.Name), stacked.Select(item => item.Name));
        var row = (RibbonRowPanel)ItemsOnRibbon(tabName, "Stack").Single();
        // Three items give a row panel of five children: item, break, item, break, item. Items
        // therefore sit at even indexes and RibbonRowBreak at odd ones.
        Assert.Equal(2 * count - 1, row.Items.Count);
        Assert.All(row.Items.Where((item, index) => index % 2 == 1), item => Assert.IsType<RibbonRowBreak>(item));
        Assert.All(row.Items.Where((item, index) => index % 2 == 0), item => Assert.Equal(RibbonItemSize.Standard, item.Size));
        Assert.Equal(count, panel.GetItems().Count);
    }

    [Fact]
    public void StackedItemsRefuseUnstackableNullAndRepeatedItemsBeforeAddingAny()
    {
        UIControlledApplication application = NewApplication(out string tabName);
        RibbonPanel panel = application.CreateRibbonPanel(tabName, "Stack");
        panel.AddItem(Button("Run"));

        // Each refused call starts with valid items, yet the counts below stay unchanged, so
        // validation runs before anything is added. A radio group, a toggle, null and the already
        // used name Run are each refused.
        Assert.IsType<RevitArgumentException>(Record.Exception(() => panel.AddStackedItems(Button("One"), Button("Two"), new RadioButtonGroupData("Group"))));
        Assert.IsType<RevitArgumentException>(Record.Exception(() => panel.AddStackedItems(Button("One"), new ToggleButtonData("Toggle", "Toggle"))));
        Assert.IsType<RevitArgumentNullException>(Record.Exception(() => panel.AddStackedItems(Button("One"), null)));
        Assert.IsType<RevitArgumentException>(Record.Exception(() => panel.AddStackedItems(Button("Run"), Button("One"))));
        Assert.Equal(new[] { "Run" }, panel.GetItems().Select(item => item.Name));
        Assert.Single(ItemsOnRibbon(tabName, "Stack"));
        // One and Two are still free after the refusals, which confirms none of them was partly
        // added.
        Assert.Equal(2, panel.AddStackedItems(Button("One"), Button("Two")).Count);
    }

    [Fact]
    public void APanelHasOneSlideOutAndItemsAfterItGoIntoIt()
    {
        UIControlledApplication application = NewApplication(out string tabName);
        RibbonPanel panel = application.CreateRibbonPanel(tabName, "Slide");
        panel.AddItem(Button("Shown"));

        // Items added after AddSlideOut come after a RibbonPanelBreak in the ribbon's item list.
        panel.AddSlideOut();
        panel.AddStackedItems(Button("One"), Button("Two"));

        Assert.IsType<RevitInvalidOperationException>(Record.Exception(() => panel.AddSlideOut()));
        Assert.Equal(new[] { typeof(Autodesk.Windows.RibbonButton), typeof(RibbonPanelBreak), typeof(RibbonRowPanel) },
            ItemsOnRibbon(tabName, "Slide").Select(item => item.GetType()));
        // The single-slide-out limit is per panel, so a new panel can add its own.
        Assert.Null(Record.Exception(() => application.CreateRibbonPanel(tabName, "Other").AddSlideOut()));
    }
}
