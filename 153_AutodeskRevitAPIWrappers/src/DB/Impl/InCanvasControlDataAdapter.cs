/*
 * Wraps Revit InCanvasControlData, either given directly or built from an image path and a wrapped
 * point. The image path passes straight through, while the position is cached as an adapter.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class InCanvasControlDataAdapter : RevitAdapter<InCanvasControlData>, IInCanvasControlData
{
    /// <summary>
    /// Cached adapter for the position; it stays null until the first read and is cleared by every
    /// write.
    /// </summary>
    private IXYZ? _position;

    public InCanvasControlDataAdapter(string imagePath, IXYZ position) : this(new InCanvasControlData(imagePath, position.ToRevit<XYZ>())) { }

    public InCanvasControlDataAdapter(InCanvasControlData instance) : base(instance) { }

    public string ImagePath => Instance.ImagePath;

    public IXYZ Position
    {
        get
        {
            if (_position == null)
            {
                // Built only once, so repeated reads return the same adapter object until the next
                // write.
                _position = new XYZAdapter(Instance.Position);
            }

            return _position;
        }
        set
        {
            Check.IsNotNull(value);

            // A null value is rejected by the check above before it is unwrapped.
            Instance.Position = value.ToRevit<XYZ>();

            // Setting value in Instance invalidate the _position
            _position = null;
        }
    }
}
