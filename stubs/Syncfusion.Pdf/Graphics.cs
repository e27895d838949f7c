// Stand-in for Syncfusion.Pdf.Portable (outside package), written for DranoTor from the app's callers.
// The drawing is handed on to PdfSharpCore, which writes the file.
using System;
using System.Collections.Generic;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using Syncfusion.Drawing;
using PdfPage = Syncfusion.Pdf.PdfPage;

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfFontFamily
    {
        Helvetica
    }

    public enum PdfFontStyle
    {
        Regular,
        Bold
    }

    public enum PdfTextAlignment
    {
        Left,
        Center
    }

    public abstract class PdfFont
    {
        internal abstract XFont Font { get; }
    }

    /// <summary>
    /// Helvetica, drawn with the first of Helvetica, Arial, Liberation Sans or DejaVu Sans that
    /// the machine has (PdfSharpCore embeds it in the file).
    /// </summary>
    public class PdfStandardFont : PdfFont
    {
        static readonly string[] HelveticaFaces = { "Helvetica", "Arial", "Liberation Sans", "DejaVu Sans" };

        readonly float size;
        readonly PdfFontStyle style;
        XFont font;

        public PdfStandardFont(PdfFontFamily fontFamily, float size)
            : this(fontFamily, size, PdfFontStyle.Regular)
        {
        }

        public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style)
        {
            this.size = size;
            this.style = style;
        }

        internal override XFont Font => font ?? (font = Create());

        XFont Create()
        {
            var xstyle = style == PdfFontStyle.Bold ? XFontStyle.Bold : XFontStyle.Regular;
            var options = new XPdfFontOptions(PdfFontEncoding.Unicode);
            XFont found = null;
            foreach (var face in HelveticaFaces)
            {
                // PdfSharpCore answers an unknown name with some other installed font: keep looking.
                found = new XFont(face, size, xstyle, options);
                if (string.Equals(found.Name, face, StringComparison.OrdinalIgnoreCase))
                    break;
            }
            return found;
        }
    }

    public class PdfStringFormat
    {
        public PdfStringFormat()
        {
        }

        public PdfStringFormat(PdfTextAlignment alignment)
        {
            Alignment = alignment;
        }

        public PdfTextAlignment Alignment { get; set; }
    }

    public abstract class PdfBrush
    {
        internal abstract XBrush Brush { get; }
    }

    public class PdfSolidBrush : PdfBrush
    {
        readonly Color color;

        public PdfSolidBrush(Color color)
        {
            this.color = color;
        }

        internal override XBrush Brush => new XSolidBrush(XColor.FromArgb(color.R, color.G, color.B));
    }

    public static class PdfBrushes
    {
        public static PdfBrush Black => new PdfSolidBrush(Color.Black);
    }

    /// <summary>Draws on one page, through a PdfSharpCore XGraphics opened when first needed.</summary>
    public class PdfGraphics
    {
        readonly PdfPage page;
        XGraphics graphics;

        internal PdfGraphics(PdfPage page)
        {
            this.page = page;
        }

        internal XGraphics Graphics => graphics ?? (graphics = XGraphics.FromPdfPage(page.Page, XGraphicsPdfPageOptions.Append));

        // Page coordinates of the drawing area's top left corner.
        internal double Left => PdfPage.Margin;
        internal double Top => PdfPage.Margin;

        public void DrawString(string s, PdfFont font, PdfBrush brush, PointF point)
        {
            Graphics.DrawString(s ?? "", font.Font, brush.Brush, Left + point.X, Top + point.Y, XStringFormats.TopLeft);
        }

        /// <summary>
        /// Draws <paramref name="text"/> word-wrapped to <paramref name="width"/>, each line placed by
        /// <paramref name="alignment"/>, at most <paramref name="maxHeight"/> high. Returns the height used.
        /// </summary>
        internal double DrawText(string text, PdfFont font, PdfBrush brush, PdfTextAlignment alignment,
            double x, double y, double width, double maxHeight)
        {
            var lines = Wrap(text, font, width);
            var lineHeight = font.Font.GetHeight();
            var used = 0d;
            foreach (var line in lines)
            {
                if (used + lineHeight > maxHeight + 0.01)
                    break;
                var offset = alignment == PdfTextAlignment.Center
                    ? (width - Graphics.MeasureString(line, font.Font).Width) / 2
                    : 0;
                Graphics.DrawString(line, font.Font, brush.Brush, Left + x + offset, Top + y + used, XStringFormats.TopLeft);
                used += lineHeight;
            }
            return used;
        }

        /// <summary>The lines <paramref name="text"/> takes when wrapped at spaces to <paramref name="width"/>.</summary>
        internal List<string> Wrap(string text, PdfFont font, double width)
        {
            var lines = new List<string>();
            foreach (var paragraph in (text ?? "").Replace("\r\n", "\n").Split('\n'))
            {
                var line = "";
                foreach (var word in paragraph.Split(' '))
                {
                    var candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Graphics.MeasureString(candidate, font.Font).Width > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                }
                lines.Add(line);
            }
            return lines;
        }

        internal void Finish()
        {
            graphics?.Dispose();
            graphics = null;
        }
    }

    /// <summary>A block of text drawn on a page: word-wrapped to the given rectangle, or from a point to the page's right edge.</summary>
    public class PdfTextElement
    {
        public string Text { get; set; }
        public PdfFont Font { get; set; }
        public PdfBrush Brush { get; set; }
        public PdfStringFormat StringFormat { get; set; }

        public void Draw(PdfPage page, PointF location)
        {
            Draw(page, location.X, location.Y, page.ClientWidth - location.X, page.ClientHeight - location.Y);
        }

        public void Draw(PdfPage page, RectangleF layoutRectangle)
        {
            Draw(page, layoutRectangle.X, layoutRectangle.Y, layoutRectangle.Width, layoutRectangle.Height);
        }

        void Draw(PdfPage page, double x, double y, double width, double height)
        {
            var font = Font ?? new PdfStandardFont(PdfFontFamily.Helvetica, 8);
            var alignment = StringFormat?.Alignment ?? PdfTextAlignment.Left;
            page.Graphics.DrawText(Text, font, Brush ?? PdfBrushes.Black, alignment, x, y, width, height);
        }
    }
}
