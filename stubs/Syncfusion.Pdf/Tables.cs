// Stand-in for Syncfusion.Pdf.Portable (outside package), written for DranoTor from the app's callers.
// The drawing is handed on to PdfSharpCore, which writes the file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PdfSharpCore.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Tables
{
    public class PdfCellStyle
    {
        public PdfFont Font { get; set; }
        public PdfStringFormat StringFormat { get; set; }
    }

    public class PdfLightTableStyle
    {
        public bool ShowHeader { get; set; }
        public PdfCellStyle HeaderStyle { get; set; }
        public PdfCellStyle DefaultStyle { get; set; }
        public float CellPadding { get; set; }
    }

    /// <summary>
    /// A table drawn from a list: each public property of the list's item type is a column (the
    /// property name is the header), each item is a row. The columns share the width from the
    /// given point to the page's right edge; rows that do not fit go on to new pages.
    /// </summary>
    public class PdfLightTable
    {
        public object DataSource { get; set; }
        public PdfLightTableStyle Style { get; } = new PdfLightTableStyle();

        public void Draw(PdfPage page, PointF location)
        {
            if (!(DataSource is IEnumerable items))
                return;
            var rows = items.Cast<object>().ToList();
            var columns = Columns(items, rows);
            if (columns.Length == 0)
                return;

            var bodyStyle = Style.DefaultStyle ?? new PdfCellStyle();
            var headerStyle = Style.HeaderStyle ?? bodyStyle;
            var x = (double)location.X;
            var y = (double)location.Y;
            var columnWidth = (page.ClientWidth - x) / columns.Length;

            if (Style.ShowHeader)
                DrawRow(ref page, ref y, x, columnWidth, columns.Select(c => c.Name).ToArray(), headerStyle);
            foreach (var row in rows)
                DrawRow(ref page, ref y, x, columnWidth, columns.Select(c => c.GetValue(row)?.ToString() ?? "").ToArray(), bodyStyle);
        }

        static PropertyInfo[] Columns(IEnumerable items, List<object> rows)
        {
            var itemType = items.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(i => i.GetGenericArguments()[0])
                .FirstOrDefault(t => t != typeof(object))
                ?? rows.FirstOrDefault()?.GetType();
            if (itemType == null)
                return new PropertyInfo[0];
            return itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .ToArray();
        }

        void DrawRow(ref PdfPage page, ref double y, double x, double columnWidth, string[] cells, PdfCellStyle style)
        {
            var font = style.Font ?? new PdfStandardFont(PdfFontFamily.Helvetica, 8);
            var alignment = style.StringFormat?.Alignment ?? PdfTextAlignment.Left;
            var padding = (double)Style.CellPadding;
            var textWidth = columnWidth - 2 * padding;

            var measure = page.Graphics;
            var lineCount = cells.Max(c => measure.Wrap(c, font, textWidth).Count);
            var height = lineCount * font.Font.GetHeight() + 2 * padding;
            if (y + height > page.ClientHeight && y > 0)
            {
                page = page.Document.Pages.Add();
                y = 0;
            }

            var graphics = page.Graphics;
            var pen = new XPen(XColors.Black, 0.5);
            for (var i = 0; i < cells.Length; i++)
            {
                var left = x + i * columnWidth;
                graphics.Graphics.DrawRectangle(pen, graphics.Left + left, graphics.Top + y, columnWidth, height);
                graphics.DrawText(cells[i], font, PdfBrushes.Black, alignment, left + padding, y + padding, textWidth, height);
            }
            y += height;
        }
    }
}
