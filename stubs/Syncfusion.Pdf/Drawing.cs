// Stand-in for Syncfusion.Pdf.Portable's Syncfusion.Drawing types (outside package), written for DranoTor from the app's callers.

namespace Syncfusion.Drawing
{
    /// <summary>A point in PDF points (1/72 inch), measured from the top left of the page's drawing area.</summary>
    public struct PointF
    {
        public static readonly PointF Empty = new PointF();

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        internal float X { get; }
        internal float Y { get; }
    }

    /// <summary>A rectangle in PDF points.</summary>
    public struct RectangleF
    {
        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        internal float X { get; }
        internal float Y { get; }
        internal float Width { get; }
        internal float Height { get; }
    }

    /// <summary>A width and height in PDF points.</summary>
    public struct SizeF
    {
        public SizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }
        public float Height { get; }
    }

    public struct Color
    {
        Color(byte red, byte green, byte blue)
        {
            R = red;
            G = green;
            B = blue;
        }

        public static Color Black => new Color(0, 0, 0);

        internal byte R { get; }
        internal byte G { get; }
        internal byte B { get; }
    }
}
