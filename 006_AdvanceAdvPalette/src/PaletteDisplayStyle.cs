namespace Advance.AdvPalette
{
    /// <summary>
    /// How a palette shows its items (PaletteData.PaletteDisplayStyle): a window of item buttons
    /// in columns, or a pick list of items beside a side bar of categories with previews.
    /// </summary>
    public enum PaletteDisplayStyle
    {
        Window = 0,
        PickList = 1
    }
}
