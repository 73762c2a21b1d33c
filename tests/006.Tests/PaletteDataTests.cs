using System;
using System.IO;
using Advance.AdvPalette;
using Xunit;

public class PaletteDataTests : IDisposable
{
    private readonly string m_file = Path.Combine(Path.GetTempPath(), "palette-" + Guid.NewGuid().ToString("N") + ".xml");

    public void Dispose()
    {
        if (File.Exists(m_file)) File.Delete(m_file);
        if (File.Exists(m_file + ".tmp")) File.Delete(m_file + ".tmp");
    }

    [Fact]
    public void SavedLayoutLoadsBackWithMarkersAndDefaultGroup()
    {
        var pd = new PaletteData { Name = "Structure", Id = "7", AutoHide = true, FavoritesCategoryId = 2,
                                   PaletteDisplayStyle = (int)PaletteDisplayStyle.PickList, ResourceDll = "Res.dll" };
        var category = new PaletteCategory { Id = "2", Name = "Beams" };
        category.Items.Add(new PaletteItem { Id = "1", Command = "_AstM4Beam", NoInputElements = 3, AddSeparator = true });
        category.Items.Add(new PaletteItem { Id = "2", Command = "_AstM4Column", IsRowEnder = true });
        pd.Categories.Add(category);
        pd.Serialize(m_file);

        var loaded = new PaletteData();
        loaded.Deserialize(m_file);

        Assert.Equal("Structure", loaded.Name);
        Assert.True(loaded.AutoHide);
        Assert.Equal(2, loaded.FavoritesCategoryId);
        Assert.Equal((int)PaletteDisplayStyle.PickList, loaded.PaletteDisplayStyle);
        // with no groups in the file, one group "1" holds the categories; the palette reads them there
        Assert.Single(loaded.Groups);
        Assert.Equal("1", loaded.Groups[0].Id);
        // the flags become marker items right after their commands
        var items = loaded.Groups[0].Categories[0].Items;
        Assert.Equal(4, items.Count);
        Assert.Equal(3, items[0].NoInputElements);
        Assert.False(items[0].AddSeparator);
        Assert.True(items[1].AddSeparator);
        Assert.Equal("", items[1].Command);
        Assert.True(items[3].IsRowEnder);

        // saved again by the palette and reloaded: the same layout, markers not doubled
        loaded.Serialize(m_file);
        var again = new PaletteData();
        again.Deserialize(m_file);
        Assert.Single(again.Groups);
        Assert.Equal(new[] { "_AstM4Beam", "", "_AstM4Column", "" }, again.Groups[0].Categories[0].Items.ConvertAll(i => i.Command));
    }

    [Fact]
    public void FailedSaveKeepsTheSavedLayout()
    {
        var pd = new PaletteData { Name = "Structure" };
        pd.Serialize(m_file);

        // a character XML cannot hold makes the serializer fail partway through the save
        pd.Name = "Beams\uD800";
        pd.Serialize(m_file);

        var loaded = new PaletteData();
        loaded.Deserialize(m_file);
        Assert.Equal("Structure", loaded.Name);
    }
}
