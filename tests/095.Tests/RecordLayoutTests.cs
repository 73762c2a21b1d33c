using System.Runtime.InteropServices;
using RTFENGINECOMLib;
using Xunit;

public class RecordLayoutTests
{
    // The engine reads these records by offset: each field must sit where the native record has it.
    [Theory]
    [InlineData(typeof(tagAdvRTFEngineBorderInfo), "BorderType", 4)]
    [InlineData(typeof(tagAdvRTFEngineImageDimensions), "PictureVertScale", 18)]
    [InlineData(typeof(tagAdvRTFEngineImageDimensions), "PictureTopCrop", 20)]
    [InlineData(typeof(tagAdvRTFEngineTabInfo), "TabPosition", 8)]
    [InlineData(typeof(tagAdvRTFEngineCharacterProperties), "FontIndex", 8)]
    public void RecordFields_SitAtTheNativeOffsets(System.Type record, string field, int offset)
    {
        Assert.Equal(offset, (int)Marshal.OffsetOf(record, field));
    }
}
