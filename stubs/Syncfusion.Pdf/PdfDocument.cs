// Stand-in for Syncfusion.Pdf.Portable (outside package), written for DranoTor from the app's callers.
// The drawing is handed on to PdfSharpCore, which writes the file.
using System.Collections.Generic;
using System.IO;
using Syncfusion.Pdf.Graphics;
using Sharp = PdfSharpCore.Pdf;

namespace Syncfusion.Pdf
{
    /// <summary>A PDF document of A4 pages. Save writes it as a PDF file to a stream.</summary>
    public class PdfDocument
    {
        internal readonly Sharp.PdfDocument Document = new Sharp.PdfDocument();

        public PdfDocument()
        {
            Pages = new PdfPageCollection(this);
        }

        public PdfPageCollection Pages { get; }

        /// <summary>Writes the PDF file to <paramref name="stream"/> and leaves the stream open.</summary>
        public void Save(Stream stream)
        {
            foreach (var page in Pages.Items)
                page.Graphics.Finish();
            Document.Save(stream, false);
        }

        /// <summary>Releases the document; it cannot be used afterwards.</summary>
        public void Close(bool completely)
        {
            Document.Dispose();
        }
    }

    public class PdfPageCollection
    {
        readonly PdfDocument document;
        internal readonly List<PdfPage> Items = new List<PdfPage>();

        internal PdfPageCollection(PdfDocument document)
        {
            this.document = document;
        }

        /// <summary>Adds an empty A4 page at the end and returns it.</summary>
        public PdfPage Add()
        {
            var page = new PdfPage(document);
            Items.Add(page);
            return page;
        }
    }

    /// <summary>
    /// One A4 page. Drawing coordinates start at the top left of its drawing area, which lies a
    /// 40-point margin inside the paper's edges.
    /// </summary>
    public class PdfPage
    {
        internal const double Margin = 40;

        internal PdfPage(PdfDocument document)
        {
            Document = document;
            Page = document.Document.AddPage();
            Page.Size = PdfSharpCore.PageSize.A4;
            Graphics = new PdfGraphics(this);
        }

        public PdfGraphics Graphics { get; }

        internal PdfDocument Document { get; }
        internal Sharp.PdfPage Page { get; }
        internal double ClientWidth => Page.Width.Point - 2 * Margin;
        internal double ClientHeight => Page.Height.Point - 2 * Margin;

        public Syncfusion.Drawing.SizeF GetClientSize() => new Syncfusion.Drawing.SizeF((float)ClientWidth, (float)ClientHeight);
    }
}
