// Stand-in for the CAD host's data-model API: Rectangle.
namespace Autodesk.Revit.DB
{
    public class Rectangle : APIObject
    {
        public Rectangle(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public Rectangle(Rectangle other) : this(other.Left, other.Top, other.Right, other.Bottom)
        {
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }
    }
}
