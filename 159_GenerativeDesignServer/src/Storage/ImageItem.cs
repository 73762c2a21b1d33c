namespace GenerativeDesignServer.Storage;

/// <summary>A result's PNG image.</summary>
public class ImageItem
{
    public int Id { get; set; }
    public byte[] Data { get; set; } = [];

    public int ResultId { get; set; }
    public ResultItem? Result { get; set; }

    /// <summary>Null when the result came without an image.</summary>
    public static ImageItem? FromBase64String(string? base64) =>
        string.IsNullOrEmpty(base64) ? null : new ImageItem { Data = Convert.FromBase64String(base64) };
}
