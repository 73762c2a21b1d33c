/*
 * Checks that settings written to an XML file load back into a fresh instance, that out-of-range
 * values are clamped on load, and that a broken file leaves the current values alone. Each test
 * uses its own temporary file, which Dispose deletes.
 */
using System;
using System.IO;
using Advance.AdvSettings;
using Xunit;

public class SettingsDataTests : IDisposable
{
    private readonly string m_file = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N") + ".xml");

    public void Dispose()
    {
        if (File.Exists(m_file)) File.Delete(m_file);
    }

    [Fact]
    public void SerializedSettingsLoadBackIntoAnotherInstance()
    {
        var sd = new SettingsData { Id = "palettes", Version = 3, PaletteItemColumns = 3, PaletteItemWidth = 64, Opacity = 0.5,
                                    BkgColor = "#112233", Image = "Glass2.png", ToolTipShowDuration = 4000 };
        sd.Serialize(m_file);

        var loaded = new SettingsData();
        loaded.Deserialize(m_file);

        Assert.Equal("palettes", loaded.Id);
        Assert.Equal(3, loaded.Version);
        Assert.Equal(3, loaded.PaletteItemColumns);
        Assert.Equal(64, loaded.PaletteItemWidth);
        Assert.Equal(0.5, loaded.Opacity);
        Assert.Equal("#112233", loaded.BkgColor);
        Assert.Equal("Glass2.png", loaded.Image);
        Assert.Equal(4000, loaded.ToolTipShowDuration);
    }

    [Fact]
    public void OutOfRangeValuesInTheFileAreClampedOnLoad()
    {
        // Each value lies outside its range. Columns 9 becomes 4, height 200 becomes 150, category
        // width 25 becomes 30, opacity 0 becomes 0.05 and delay 10 becomes 100, so these are the
        // bounds reached from above or below.
        File.WriteAllText(m_file, "<?xml version=\"1.0\"?><SettingsData><PaletteItemColumns>9</PaletteItemColumns>" +
            "<PaletteItemHeight>200</PaletteItemHeight><PaletteCategoryWidth>25</PaletteCategoryWidth><Opacity>0</Opacity>" +
            "<ToolTipInitialDelay>10</ToolTipInitialDelay></SettingsData>");

        var loaded = new SettingsData();
        loaded.Deserialize(m_file);

        Assert.Equal(4, loaded.PaletteItemColumns);
        Assert.Equal(150, loaded.PaletteItemHeight);
        Assert.Equal(30, loaded.PaletteCategoryWidth);
        Assert.Equal(0.05, loaded.Opacity);
        Assert.Equal(100, loaded.ToolTipInitialDelay);
    }

    [Fact]
    public void UnreadableFileKeepsCurrentValues()
    {
        // The XML stops mid-element, so loading fails, and both the column count and the colour
        // set before the call stay as they were.
        File.WriteAllText(m_file, "<SettingsData><PaletteItemColumns>3");
        var sd = new SettingsData { PaletteItemColumns = 1, TextColor = "#FF0000FF" };

        sd.Deserialize(m_file);

        Assert.Equal(1, sd.PaletteItemColumns);
        Assert.Equal("#FF0000FF", sd.TextColor);
    }
}
