// Stand-in for Syncfusion.Pdf.Portable (outside package), written for DranoTor from the app's callers.
// The drawing is handed on to PdfSharpCore, which writes the file.
using System;
using System.Linq;
using System.Text;
using PdfSharpCore.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf.Barcode
{
    /// <summary>
    /// An EAN-13 barcode: 95 modules of one point each, BarHeight high, with the 13 digits written
    /// under the bars. Text is 12 digits (the check digit is added) or 13 digits with a correct
    /// check digit; any other text makes Draw throw an ArgumentException.
    /// </summary>
    public class PdfEan13Barcode
    {
        const double ModuleWidth = 1;

        // Left-hand odd (L) patterns; even (G) patterns are the right-hand (R) patterns reversed,
        // and R patterns are the L patterns with bars and spaces swapped.
        static readonly string[] LCodes =
            { "0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111", "0111011", "0110111", "0001011" };

        // Which of the six left digits use L (odd) or G (even) patterns, chosen by the first digit.
        static readonly string[] Parity =
            { "LLLLLL", "LLGLGG", "LLGGLG", "LLGGGL", "LGLLGG", "LGGLLG", "LGGGLL", "LGLGLG", "LGLGGL", "LGGLGL" };

        public string Text { get; set; }
        public float BarHeight { get; set; } = 50;

        public void Draw(PdfPage page, PointF location)
        {
            var digits = Digits(Text);
            var modules = Encode(digits);
            var graphics = page.Graphics;
            var left = graphics.Left + location.X;
            var top = graphics.Top + location.Y;

            for (var i = 0; i < modules.Length; i++)
            {
                if (modules[i] == '1')
                    graphics.Graphics.DrawRectangle(XBrushes.Black, left + i * ModuleWidth, top, ModuleWidth, BarHeight);
            }

            var font = new PdfStandardFont(PdfFontFamily.Helvetica, 8);
            graphics.DrawText(digits, font, PdfBrushes.Black, PdfTextAlignment.Center,
                location.X, location.Y + BarHeight + 1, modules.Length * ModuleWidth, font.Font.GetHeight());
        }

        /// <summary>The 13 digits for <paramref name="text"/>, with the check digit worked out or checked.</summary>
        static string Digits(string text)
        {
            text = text ?? "";
            if (!text.All(c => c >= '0' && c <= '9') || (text.Length != 12 && text.Length != 13))
                throw new ArgumentException($"An EAN-13 barcode needs 12 or 13 digits, not \"{text}\".");
            var check = CheckDigit(text.Substring(0, 12));
            if (text.Length == 13 && text[12] != check)
                throw new ArgumentException($"\"{text}\" has the wrong EAN-13 check digit (expected {check}).");
            return text.Substring(0, 12) + check;
        }

        static char CheckDigit(string twelve)
        {
            var sum = 0;
            for (var i = 0; i < 12; i++)
                sum += (twelve[i] - '0') * (i % 2 == 0 ? 1 : 3);
            return (char)('0' + (10 - sum % 10) % 10);
        }

        /// <summary>The 95 modules ('1' bar, '0' space) for 13 digits.</summary>
        static string Encode(string digits)
        {
            var parity = Parity[digits[0] - '0'];
            var modules = new StringBuilder("101");
            for (var i = 1; i <= 6; i++)
            {
                var l = LCodes[digits[i] - '0'];
                modules.Append(parity[i - 1] == 'L' ? l : new string(Invert(l).Reverse().ToArray()));
            }
            modules.Append("01010");
            for (var i = 7; i <= 12; i++)
                modules.Append(Invert(LCodes[digits[i] - '0']));
            modules.Append("101");
            return modules.ToString();
        }

        static string Invert(string pattern) => new string(pattern.Select(c => c == '1' ? '0' : '1').ToArray());
    }
}
