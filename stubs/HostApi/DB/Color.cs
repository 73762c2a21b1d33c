// Stand-in for the CAD host's data-model API: Color.
namespace Autodesk.Revit.DB
{
    public class Color : APIObject
    {
        /// <summary>From a Windows colour value 0x00BBGGRR.</summary>
        public Color(uint colorRef) : this((byte)(colorRef & 0xFF), (byte)((colorRef >> 8) & 0xFF), (byte)((colorRef >> 16) & 0xFF))
        {
        }

        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        /// <summary>A color made from three components is always valid.</summary>
        public bool IsValid => true;

        /// <summary>The colour packed as 0x00RRGGBB.</summary>
        public uint getAColor() => (uint)(Red << 16 | Green << 8 | Blue);

        public byte Red { get; set; }

        public byte Green { get; set; }

        public byte Blue { get; set; }
    }
}
